/*
 * Shows the servers of one profile and fills its list only when batch loading finishes.
 * OnBatchLoaded looks the profile up in ProfilesListSubset, passes the member identities to the
 * base class, and sets the header from the profile's display name. ProfilesListSubset and
 * ServerProductInstallationList must both be assigned before that point, because building the
 * items calls GetItemDisplayName, which queries the installation list. The toolbar offers add,
 * go-to and remove, and add and remove are enabled by a flag fixed at construction.
 */
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel;
using IRaisableCommand = Enterprise.Ui.Mmc.Presentation.Commands.IRaisableCommand;
using IResourceProvider = Enterprise.Common.Localizing.IResourceProvider;
using Enterprise.Ui.Mmc;
using Enterprise.Configuration.BatchLoading;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public sealed class ServerListViewModel : ServerListWithToolbarViewModel, IBatchLoadable
    {
        private readonly string _profileName;
        private readonly IResourceProvider _resourceProvider;

        public ServerListViewModel(IResourceProvider resourceProvider, IProfileManager profileManager,
            IServerListNavigator serverListNavigator, IMmcControlHost mmcControlHost, string profileName, bool isServerAddRemoveAllowed)
            : base(serverListNavigator, mmcControlHost, "ProfileServersNode_General")
        {
            _profileName = profileName;
            _resourceProvider = resourceProvider;
            CreateToolbarButtons(resourceProvider, profileManager, profileName, isServerAddRemoveAllowed);
        }

        public IProfilesListSubset ProfilesListSubset { get; set; }

        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        /// <summary>
        /// Nothing is needed at the start of a batch; all work happens once loading has finished.
        /// </summary>
        public void OnStartBatchLoading()
        {
        }

        public void OnBatchLoaded()
        {
            var profile = ProfilesListSubset.GetProfileByName(_profileName);
            FullServerList = profile.Members.Select(member => member.ServerIdentity).ToReadOnlyCollection();
            Header =
                    _resourceProvider.GetString_Profile_ServersList(ProfilesListSubset.GetProfileDisplayName(_profileName));
        }

        protected override string GetItemDisplayName(string identity)
        {
            var serverProductInstallation = ServerProductInstallationList.GetServerByIdentifier(identity);
            // A recognized installation shows its identity as it is. An unrecognized one is looked
            // up as a DAG cluster and shown with its member FQDNs sorted and comma-joined, so
            // identity "dag1" with members "b.x" and "a.x" becomes "dag1 (a.x, b.x)".
            if (!serverProductInstallation.IsUnknown())
            {
                return identity;
            }

            return string.Format("{0} ({1})", identity,
                ServerProductInstallationList
                    .GetDagClusterMembers(identity)
                    .Select(member => member.ServerFqdn)
                    .OrderBy(member => member).JoinToString(separator: ", "));
        }

        private void CreateToolbarButtons(
            IResourceProvider resourceProvider, IProfileManager profileManager, string profileName, bool isServerAddRemoveAllowed)
        {
            ToolbarButtons.Add(new ToolbarButton(() =>
            {
                profileManager.AddNewServerToProfile(profileName);
            }, resourceProvider.GetString_Profile_AddServer(), ToolbarButtonImage.AddMember, isServerAddRemoveAllowed));

            ToolbarButtons.Add(CreateGoToServerToolbarButton(resourceProvider));

            // Remove passes the item's Name, which is the server identity the row was built from.
            // It can run only with a non-null item and when add/remove was allowed at
            // construction.
            ToolbarButtons.Add(new ToolbarButton(serverItem =>
            {
                profileManager.RemoveServerFromProfile(serverItem.Name);
            }, resourceProvider.GetString_Profile_DeleteServer(), ToolbarButtonImage.RemoveMember, isServerAddRemoveAllowed));
        }
    }
}
