/*
 * Base view model for a filterable server list with a toolbar. Subclasses assign FullServerList as
 * a list of identities. Each assignment, and each change to SearchString, rebuilds
 * FilteredServersList by case-insensitive substring match, wraps each hit in a ServerListItem
 * whose text comes from the overridable GetItemDisplayName, and sorts by that text. Changing
 * SelectedServer makes every toolbar command re-check whether it can run. Each item's go-to
 * command finds the server's scope node and selects it in the console.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Microsoft.ManagementConsole;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
    public abstract class ServerListWithToolbarViewModel : ViewModelBase
    {
        private readonly IServerListNavigator _serverListNavigator;
        private readonly IMmcControlHost _mmcControlHost;
        private ReadOnlyCollection<string> _fullServerList;
        private ServerListItem _selectedServer;
        private string _header;
        /// <summary>
        /// Starts empty, so every identity matches until a search string is set.
        /// </summary>
        private string _searchString = string.Empty;

        protected ServerListWithToolbarViewModel(
            IServerListNavigator serverListNavigator, IMmcControlHost mmcControlHost, string helpTopicId)
        {
            AdvancedGuard.CheckValuesNotNull(serverListNavigator, mmcControlHost, helpTopicId);
            _serverListNavigator = serverListNavigator;
            _mmcControlHost = mmcControlHost;
            ToolbarButtons = new ObservableCollection<ToolbarButton>();
            FilteredServersList = new ObservableCollection<ServerListItem>();
            HelpTopicId = helpTopicId;
        }

        public string Header
        {
            get { return _header; }
            set
            {
                if (string.Equals(_header, value))
                {
                    return;
                }
                _header = value;
                InvokePropertyChanged(() => Header);
            }
        }

        public ObservableCollection<ToolbarButton> ToolbarButtons { get; private set; }

        public string SearchString
        {
            get { return _searchString; }
            set
            {
                if (value == _searchString)
                {
                    return;
                }
                _searchString = value;
                RepopulateFilteredServerList();
            }
        }

        public ObservableCollection<ServerListItem> FilteredServersList { get; private set; }

        public ServerListItem SelectedServer
        {
            get { return _selectedServer; }
            set
            {
                if (ReferenceEquals(value, _selectedServer))
                {
                    return;
                }
                _selectedServer = value;
                InvokePropertyChanged(() => SelectedServer);
                // The button predicates depend on the item they are given, so each command is told
                // to re-evaluate whenever the selection changes.
                foreach (var command in ToolbarButtons.Select(toolbarButton => toolbarButton.Command))
                {
                    command.RaiseCanExecuteChanged();
                }
            }
        }

        protected static ToolbarButton CreateGoToServerToolbarButton(IResourceProvider resourceProvider)
        {
            // The go-to button can run only with a non-null item, and it then runs that item's own
            // navigate command.
            return new ToolbarButton(new CommandSkeleton<ServerListItem>(server =>
            {
                server.GoToServer.Execute();
            }, server => server != null), resourceProvider.GetString_Profile_GoToServer(), ToolbarButtonImage.GoToMember);
        }

        public string HelpTopicId { get; private set; }

        /// <summary>
        /// By default a row shows the identity itself; subclasses override this to add detail.
        /// </summary>
        protected virtual string GetItemDisplayName(string identity)
        {
            return identity;
        }

        protected ReadOnlyCollection<string> FullServerList
        {
            private get
            {
                return _fullServerList;
            }
            set
            {
                // Assigning replaces the whole list and immediately refilters it with the current
                // search string.
                _fullServerList = value;
                RepopulateFilteredServerList();
            }
        }

        private ServerListItem CreateServerListItem(string serverIdentity, IServerListNavigator serverListNavigator,
    IMmcControlHost mmcControlHost)
        {
            AdvancedGuard.CheckValuesNotNull(serverIdentity, serverListNavigator, mmcControlHost);
            return new ServerListItem(serverIdentity, GetItemDisplayName(serverIdentity), () =>
            {
                ScopeNode serverNode;
                Guard.CheckTrue(serverListNavigator.TryFindServerNode(serverIdentity, out serverNode), string.Format(
                    "Can not find the just created server node {0}.", serverIdentity));
                mmcControlHost.SelectNode(serverNode);
            });
        }

        private void RepopulateFilteredServerList()
        {
            // Both sides are lowered with ToLowerInvariant and matched against the identity, not
            // the display name, so "EX" matches "mail-ex01" and an empty search keeps every entry.
            // Items are recreated on each rebuild and ordered by display name.
            FilteredServersList.ReplaceContentWithRange(
                FullServerList.Where(serverIdentity => serverIdentity.ToLowerInvariant().Contains(SearchString.ToLowerInvariant()))
                    .Select(serverIdentity => CreateServerListItem(serverIdentity, _serverListNavigator, _mmcControlHost))
                    .OrderBy(serverListItem => serverListItem.DisplayName));
        }
    }
}
