/*
 * Extends the common system-events notification view model with a DoSaveToEventLog flag stored in
 * the settings object, and also implements ISystemEventsNotificationsSettings.
 */
using System;

using Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel;

using Configuration.SecurityForExchange.Notifications;

namespace Ui.Mmc.Implementation.Nodes.Notifications.ViewModel
{
    public class SystemEventsNotificationSettingsViewModel : CommonSystemEventsNotificationsSettingsViewModel, ISystemEventsNotificationsSettings
    {
        private readonly ISystemEventsNotificationsSettings _settings;

        public SystemEventsNotificationSettingsViewModel(ISystemEventsNotificationsSettings settings, String addressesNotSpecifiedMessage)
            : base(settings, addressesNotSpecifiedMessage)
        {
            _settings = settings;
        }

        public bool DoSaveToEventLog
        {
            get { return _settings.DoSaveToEventLog; }
            set
            {
                // The value is written and the notification raised by name on every set, even when
                // the value is unchanged.
                _settings.DoSaveToEventLog = value;
                OnThisPropertyChanged("DoSaveToEventLog");
            }
        }
    }
}
