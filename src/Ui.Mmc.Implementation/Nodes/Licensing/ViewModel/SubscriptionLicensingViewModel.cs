/*
 * Subscription licensing node view model built around a single ActivationKeyViewModel. The key's
 * change, delete and refresh commands are set up to run only for a product administrator. The view
 * model receives the ticket refresh status subset through batch loading and hands it to the key
 * view model. Each licensing status update refreshes the key with expiry checking switched on.
 */
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Microsoft.ManagementConsole;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.ProfileList;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class SubscriptionLicensingViewModel : LicensingViewModelBase, IBatchLoadable
    {
        private readonly IProductUserRoles _roles;
        private readonly IProfileListNavigator _resultPaneNavigation;
        private readonly ProfileCentralizationViewModel _profileCentralizationViewModel;
        private readonly IMmcControlHost _mmcControlHost;

        public SubscriptionLicensingViewModel(LicensingUiServices licensingUiServices, IProductUserRoles roles, IProfileListNavigator resultPaneNavigation, ProfileCentralizationViewModel profileCentralizationViewModel, IMmcControlHost mmcControlHost, Enterprise.Common.Localizing.IResourceProvider resourceProvider)
        {
            _roles = roles;
            _resultPaneNavigation = resultPaneNavigation;
            _profileCentralizationViewModel = profileCentralizationViewModel;
            _mmcControlHost = mmcControlHost;
            // Navigating to the profile is not limited by role; the three licensing commands are.
            ActivationKeyViewModel = new ActivationKeyViewModel(CreateOnlyRenviliaAdminAllowedCommand(licensingUiServices.ChangeActiveLicense), CreateOnlyRenviliaAdminAllowedCommand(licensingUiServices.DeleteActiveLicense),
                CreateOnlyRenviliaAdminAllowedCommand(licensingUiServices.RefreshActivationKey), new CommandSkeleton(GoToProfile), resourceProvider);
        }

        public ActivationKeyViewModel ActivationKeyViewModel { get; }

        public override bool IsReadonly
        {
            set
            {
                // Only the activation key view model receives read-only mode; the base setter is
                // not called.
                ActivationKeyViewModel.IsReadonly = value;
            }
        }

        public bool IsExist => ActivationKeyViewModel.IsInstalled;

        public IActivationTicketRefreshStatusSubset ActivationTicketRefreshStatusSubset { get; set; }

        public void OnStartBatchLoading()
        {            
        }

        public void OnBatchLoaded()
        {
            // Copying the subset here makes it available to Update, which reads its last status
            // code when the ticket is expiring.
            ActivationKeyViewModel.ActivationTicketRefreshStatusSubset = ActivationTicketRefreshStatusSubset;
        }

        protected override bool CanAddOrChangeAdditionalKey => false;

        protected override void UpdateLicenses(LicensingStatusInfo2 licensingStatus)
        {
            // Expiry checking is on here and uses the active key's own day count, so a ticket that
            // will soon expire produces a Warning status.
            ActivationKeyViewModel.Update(
                licensingStatus.ActiveKey,
                licensingStatus.LicenseApplicationDate,
                licensingStatus.LicenseExpirationDate,
                licensingStatus.IsFullyFunctional(),
                licensingStatus.InvalidityReason,
                true,
                licensingStatus.ActiveKey.DaysTillExpirationDate);

            OnPropertiesChanged();
        }
        /// <summary>
        /// Selects the node of the profile that owns the centralized environment; does nothing if
        /// no such node is found.
        /// </summary>
        private void GoToProfile()
        {
            ScopeNode profileNode;
            if (_resultPaneNavigation.TryFindProfileNode(_profileCentralizationViewModel.ProfileEnvironment.OwningProfile, out profileNode))
            {
                _mmcControlHost.SelectNode(profileNode);
            }
        }

        private CommandSkeleton CreateOnlyRenviliaAdminAllowedCommand(System.Action command)
        {
            // The role is read through a lambda rather than stored as a value, so the check sees
            // the role at the time it runs.
            return new CommandSkeleton(command, () => _roles.IsProductAdministrator);
        }
    }
}
