/*
 * Feeds licensing status updates into the base dashboard license view model. Each call to
 * UpdateLicensingStatus overwrites every displayed licensing property from the given status. It
 * reads the expiration warning threshold from configuration at the moment of the call.
 */
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;
using Enterprise.Eka.Interfaces.Licensing;
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;
using Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel;
using Common.Dashboard;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public sealed class ProfileDashboardLicenseViewModel : DashboardLicenseViewModel, ILicensingStatusConsumer
    {
        private readonly IConfigurationManager _configurationManager;

        public ProfileDashboardLicenseViewModel(IResultPaneNavigationManager navigationManager,
            IResourceProvider resourceProvider,
            string header,
            IConfigurationManager configurationManager,
            string licenseKeyExpiredMessage,
            IProductUserRoles productUserRoles)
            : base(resourceProvider, navigationManager, header, licenseKeyExpiredMessage, productUserRoles.IsNavigationAllowed())
        {
            _configurationManager = configurationManager;
        }

        public void UpdateLicensingStatus(LicensingStatusInfo2 licensingStatus)
        {
            IsFullyFunctional = licensingStatus.IsFullyFunctional();
            FunctionalityLevel = licensingStatus.FunctionalityLevel;
            InvalidityReason = licensingStatus.InvalidityReason;

            ExpirationDate = LicensingHelper.GetNullableLicenseExpirationDate(licensingStatus);
            // The expiration-soon window comes from the license notification settings and is
            // loaded on every update, so a changed setting takes effect at the next status report.
            WillExpireSoon = LicensingHelper.WillLicenseExpireSoon(licensingStatus,
                _configurationManager.Load<global::Configuration.SecurityForExchange.Notifications.INotificationListSubset5>().LicenseNotificationsSettings.ExpirationDays);
            // Ticket expiry is judged from the active key's days-till-expiration alone, without
            // the configured window.
            WillTicketExpireSoon = LicensingHelper.WillTicketExpireSoon(licensingStatus.ActiveKey.DaysTillExpirationDate);
            LicensedMailboxNumber = (uint)licensingStatus.ActiveKey.LicensesCount;
            // Only two states are produced here: an installed additional key shows as Active,
            // anything else as NotLicensed.
            SetAdditionalLicenseStatus(licensingStatus.AdditionalKey.IsInstalled
                ? Common.Dashboard.AdditionalLicenseStatus.Active
                : Common.Dashboard.AdditionalLicenseStatus.NotLicensed);
        }
    }
}
