/*
 * Lists the servers that belong to one DAG cluster. Assigning a new installation list recomputes
 * the cluster's members and hands their FQDNs to the base class, which filters, sorts and wraps
 * them as items. The header and the single go-to-server button are fixed at construction.
 */
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public sealed class DagMemberListViewModel : ServerListWithToolbarViewModel
    {
        private readonly string _dagClusterName;
        private IServerProductInstallationList3 _serverProductInstallationList;

        public DagMemberListViewModel(string dagClusterName, IServerListNavigator serverListNavigator,
            IMmcControlHost mmcControlHost, IResourceProvider resourceProvider) : base(serverListNavigator, mmcControlHost, "DAGServerListNode_General")
        {
            AdvancedGuard.CheckValuesNotNull(dagClusterName, resourceProvider);
            _dagClusterName = dagClusterName;
            Header = resourceProvider.GetString_Profile_DagServersList(_dagClusterName);
            ToolbarButtons.Add(CreateGoToServerToolbarButton(resourceProvider));
        }

        public IServerProductInstallationList3 ServerProductInstallationList
        {
            get { return _serverProductInstallationList; }
            set
            {
                // The reference check means re-assigning the same list object does not rebuild the
                // items, while a different object always does, even if its contents are equal.
                if (ReferenceEquals(_serverProductInstallationList, value))
                {
                    return;
                }
                _serverProductInstallationList = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            // Members are looked up in the installation list by the cluster name, and only their
            // FQDNs are kept. Assigning FullServerList then triggers the base class's
            // re-filtering, and each row shows its FQDN unchanged.
            FullServerList = ServerProductInstallationListExtensions.GetDagClusterMembers(_serverProductInstallationList, _dagClusterName).Select(installation => installation.ServerFqdn).ToReadOnlyCollection();
        }
    }
}
