/*
 * Shows the access-filtered list of protection profiles in a management console node and lets an
 * administrator add, rename, delete and jump to profiles or servers. On batch load it rebuilds a
 * private list of entry view models from the assigned profile subset, keeping only profiles the
 * current user can access. It then copies into the bound Profiles collection either all entries or
 * only those matching the search string. Selection lives on the entries themselves, so any entry
 * property change re-evaluates whether Rename and Delete may run.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Common.ActiveDirectoryConfigurationStorage;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Extensions;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Microsoft.ManagementConsole;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.ViewModel
{
    public sealed class ProfileListViewModel : ViewModelBase, IBatchLoadable
    {
        private readonly IMmcControlHost _mmcControlHost;
        private readonly IProfileManager _profileManager;
        private readonly IProfileListNavigator _profileListNavigator;
        private readonly IProductUserRolesFactory _productUserRolesFactory;
        private string _searchString = string.Empty;
        /// <summary>
        /// Starts as an empty array so SearchString, SelectedProfile and the commands work before
        /// the first batch load.
        /// </summary>
        private IList<ProfileEntryViewModel> _profileSettingsList = new ProfileEntryViewModel[0];

        public ProfileListViewModel(
            IProfileManager profileManager,
            IProfileListNavigator profileListNavigator,
            IMmcControlHost mmcControlHost,
            IProductUserRoles productUserRoles,
            IProductUserRolesFactory productUserRolesFactory)
        {
            _profileManager = profileManager;
            _profileListNavigator = profileListNavigator;
            _mmcControlHost = mmcControlHost;
            _productUserRolesFactory = productUserRolesFactory;
            // Add needs only the administrator role; Rename and Delete also need a selected entry,
            // so they stay disabled while SelectedProfile is empty.
            AddProfileCommand = new CommandSkeleton(AddProfile, () => productUserRoles.IsProductAdministrator);
            RenameProfileCommand = new CommandSkeleton(() => RenameProfile(SelectedProfile), () => productUserRoles.IsProductAdministrator && !string.IsNullOrEmpty(SelectedProfile));
            DeleteProfileCommand = new CommandSkeleton(DeleteProfile, () => productUserRoles.IsProductAdministrator && !string.IsNullOrEmpty(SelectedProfile));
            // The command parameter is turned into a name with ToString before the node lookup.
            GoToProfileCommand = new CommandSkeleton(selectedProfile => GoToProfile(selectedProfile.ToString()));
            GoToServerCommand = new CommandSkeleton(selectedServer => GoToServer(selectedServer.ToString()));
            Profiles = new ObservableCollection<ProfileEntryViewModel>();
            // Read once here; IsEdge is its inverse and neither changes later.
            IsManagementGridVisible = _profileManager.IsActiveDirectoryAccessible;
            IsEdge = !IsManagementGridVisible;
        }

        /// <summary>
        /// EDGE (minimal mode): the Active Directory is not accessible
        /// </summary>
        public bool IsEdge { get; private set; }

        public bool IsManagementGridVisible { get; private set; }
        public ObservableCollection<ProfileEntryViewModel> Profiles { get; private set; }
        public IProfilesListSubset ProfilesListSubset { get; set; }
        public IServerProductInstallationList3 ServerProductInstallationList { get; set; }

        public string SearchString
        {
            get { return _searchString; }
            set
            {
                // Each existing entry gets the new filter before the visible list is rebuilt;
                // entries created later take _searchString when they are built.
                _searchString = value;
                foreach (var profileSettings in _profileSettingsList)
                {
                    profileSettings.FilterString = _searchString;
                }
                RefreshProfilesViewModel();
            }
        }

        public ICommand AddProfileCommand { get; private set; }
        public ICommand GoToServerCommand { get; private set; }
        public ICommand GoToProfileCommand { get; private set; }
        public IRaisableCommand RenameProfileCommand { get; private set; }
        public IRaisableCommand DeleteProfileCommand { get; private set; }

        private string SelectedProfile
        {
            get
            {
                // The first entry with IsSelected wins; with none selected the result is an empty
                // string, which disables Rename and Delete.
                var selected = _profileSettingsList.FirstOrDefault(profile => profile.IsSelected);
                return selected == null ? string.Empty : selected.Name;
            }
        }

        void IBatchLoadable.OnStartBatchLoading()
        {
        }

        void IBatchLoadable.OnBatchLoaded()
        {
            // ProfilesListSubset and ServerProductInstallationList must be assigned before this
            // point, since the reload reads both.
            ReloadProfiles();
        }

        private void RefreshProfilesViewModel()
        {
            // With an empty search every entry is shown; otherwise an entry is shown only when its
            // MembersWithSearchQuery yields at least one item.
            Profiles.ReplaceContentWithRange(string.IsNullOrEmpty(SearchString) ? _profileSettingsList : _profileSettingsList.Where(profile => profile.MembersWithSearchQuery.Any()));
        }

        private void AddProfile()
        {
            _profileManager.CreateNew();
        }

        private void RenameProfile(string profileName)
        {
            _profileManager.Rename(profileName);
        }

        private void GoToServer(string serverIdentity)
        {
            ScopeNode node;
            // If no server node is found the call does nothing.
            if (_profileListNavigator.TryFindServerNode(serverIdentity, out node))
            {
                _mmcControlHost.SelectNode(node);
            }
        }

        private void GoToProfile(string profileName)
        {
            ScopeNode node;
            if (!_profileListNavigator.TryFindProfileNode(profileName, out node))
            {
                return;
            }
            _mmcControlHost.SelectNode(node);
        }

        private void DeleteProfile()
        {
            _profileManager.Delete(SelectedProfile);
        }

        private void ReloadProfiles()
        {
            // ToList runs the lazy filter to the end, so each user-roles object is disposed before
            // the next profile is checked.
            _profileSettingsList = GetUserAccessibleProfilesSettings().ToList();
            foreach (var profileSettings in _profileSettingsList)
            {
                // Any change on any entry, such as its selection, re-raises CanExecuteChanged for
                // Rename and Delete.
                profileSettings.PropertyChanged += Weak.PropertyChangedEventHandler(OnProfileSettingsPropertyChanged);
            }
            RefreshProfilesViewModel();
            RefreshCommandsState();
        }

        private IEnumerable<ProfileEntryViewModel> GetUserAccessibleProfilesSettings()
        {
            foreach (var profileSettings in ProfilesListSubset.Profiles)
            {
                // Roles are built per profile; a profile the user cannot access is skipped and
                // gets no entry.
                using (var userRoles = _productUserRolesFactory.CreateUserRoles(profileSettings))
                {
                    if (userRoles.HasUserAccess())
                    {
                        // The current search string is applied at creation so new entries match
                        // the filter already shown.
                        yield return new ProfileEntryViewModel(profileSettings, ServerProductInstallationList)
                        {
                            FilterString = _searchString
                        };
                    }
                }
            }
        }

        private void OnProfileSettingsPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            RefreshCommandsState();
        }

        private void RefreshCommandsState()
        {
            DeleteProfileCommand.RaiseCanExecuteChanged();
            RenameProfileCommand.RaiseCanExecuteChanged();
        }
    }
}
