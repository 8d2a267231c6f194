/*
 * Adds a DoSaveToEventLog flag to the license notification view model and passes it straight
 * through to the same settings object the base class receives.
 */
using Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel;

using Configuration.SecurityForExchange.Notifications;

namespace Ui.Mmc.Implementation.Nodes.Notifications.ViewModel
{
    public sealed class LicenseNotificationWithEventLogViewModel : LicenseNotificationViewModel
    {
        private readonly ILicenseNotificationsSettings _settings;

        public LicenseNotificationWithEventLogViewModel(ILicenseNotificationsSettings settings, string addressesNotSpecifiedMessage) :
            base(settings, addressesNotSpecifiedMessage)
        {
            _settings = settings;
        }

        public bool DoSaveToEventLog
        {
            get { return _settings.DoSaveToEventLog; }
            // The value is written through without raising any property-changed notification.
            set { _settings.DoSaveToEventLog = value; }
        }
    }
}
