/*
 * Switches the console's scope-pane selection to one of six fixed nodes so that the result pane
 * shows that node's view. The control host and the nodes are captured once in the constructor and
 * never reassigned. Each navigate method makes a single SelectNode call on the host with its own
 * node. Instances are built by ResultPaneNavigationManagerFactory, which passes the nodes in this
 * constructor's parameter order.
 */
using Enterprise.Common;
using Enterprise.Ui.Mmc;
using Microsoft.ManagementConsole;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel ;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.View
{
    public class ResultPaneNavigationManager : IResultPaneNavigationManager
    {
        private readonly IMmcControlHost _mmcControlHost;

        private readonly ScopeNode _licenseNode;
        private readonly ScopeNode _antivirusUpdatesNode;
        private readonly ScopeNode _antispamUpdatesNode;
        private readonly ScopeNode _profilesNode;
        private readonly ScopeNode _settingsNode;
        private readonly ScopeNode _protectionNode;

        /// <summary>
        /// Parameter order here is protection, settings, profiles, which differs from the field
        /// declaration order; swapping two ScopeNode arguments still compiles but sends the user to
        /// the wrong pane.
        /// </summary>
        public ResultPaneNavigationManager(IMmcControlHost mmcControlHost, ScopeNode licenseNode, ScopeNode antivirusUpdatesNode, ScopeNode antispamUpdatesNode, ScopeNode protectionNode, ScopeNode settingsNode, ScopeNode profilesNode)
        {
            AdvancedGuard.CheckValuesNotNull(new { mmcControlHost, licenseNode, antivirusUpdatesNode, antispamUpdatesNode, settingsNode, protectionNode });

            _mmcControlHost = mmcControlHost;
            _licenseNode = licenseNode;
            _antivirusUpdatesNode = antivirusUpdatesNode;
            _antispamUpdatesNode = antispamUpdatesNode;
            _protectionNode = protectionNode;
            _settingsNode = settingsNode;
            _profilesNode = profilesNode;
        }

        public void NavigateToLicensePane()
        {
            // Selection is left entirely to the host; this class keeps no record of which pane is
            // current.
            _mmcControlHost.SelectNode(_licenseNode);
        }

        public void NavigateToAntivirusUpdatesPane()
        {
            _mmcControlHost.SelectNode(_antivirusUpdatesNode);
        }

        public void NavigateToAntispamUpdatesPane()
        {
            _mmcControlHost.SelectNode(_antispamUpdatesNode);
        }

        public void NavigateToProtectionPane()
        {
            _mmcControlHost.SelectNode(_protectionNode);
        }

        public void NavigateToSettingsPane()
        {
            _mmcControlHost.SelectNode(_settingsNode);
        }


        public void NavigateToProfilesPane()
        {
            _mmcControlHost.SelectNode(_profilesNode);
        }
    }
}
