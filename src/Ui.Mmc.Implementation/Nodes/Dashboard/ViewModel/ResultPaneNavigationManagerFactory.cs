/*
 * Holds the six dashboard target nodes, fixed at construction, and builds a navigation manager
 * bound to whichever console host is supplied later. This lets the nodes be wired once while the
 * host becomes available only when the view is created.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc;
using Microsoft.ManagementConsole;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
   public class ResultPaneNavigationManagerFactory : IResultPaneNavigationManagerFactory
   {
        readonly ScopeNode _licenseNode;
        readonly ScopeNode _antivirusUpdatesNode;
        readonly ScopeNode _antispamUpdatesNode;
        readonly ScopeNode _protectionNode;
        readonly ScopeNode _profilesNode;
        private readonly ScopeNode _settingsNode;

       public ResultPaneNavigationManagerFactory(ScopeNode licenseNode, ScopeNode antivirusUpdatesNode, ScopeNode antispamUpdatesNode, ScopeNode protectionNode, ScopeNode settingsNode, ScopeNode profilesNode)
       {
           // Unlike the manager it builds, this guard names all six nodes.
           AdvancedGuard.CheckValuesNotNull(new { licenseNode, antivirusUpdatesNode, antispamUpdatesNode, protectionNode, settingsNode, profilesNode });

           _licenseNode = licenseNode;
            _antivirusUpdatesNode = antivirusUpdatesNode;
            _antispamUpdatesNode = antispamUpdatesNode;
            _protectionNode = protectionNode;
           _settingsNode = settingsNode;
           _profilesNode = profilesNode;
        }

        /// <summary>
        /// Each call returns a new manager; the host is not checked here but is passed to the
        /// manager's own null check, and the arguments follow the manager's constructor order.
        /// </summary>
        public IResultPaneNavigationManager Create(IMmcControlHost mmcControlHost)
        {
            return new View.ResultPaneNavigationManager(mmcControlHost, _licenseNode, _antivirusUpdatesNode, _antispamUpdatesNode, _protectionNode, _settingsNode, _profilesNode);
        }
   }
}
