/*
 * Builds the view models behind the notification settings page. The constructor only stores
 * services, default settings and the shared child view models. The per-category children are
 * created when the settings subsets are assigned. NotificationListSubset and
 * AntispamNotificationSubset are write-only: reading either throws NotSupportedException. Each
 * assignment rebuilds its children from scratch and then calls OnPropertiesChanged once.
 * NotificationListSubset must be assigned before DoSendNotificationsToInternalUsersOnly is used,
 * because that property reads through _notificationListSubset, which starts as null.
 */
using System;
using System.Linq.Expressions;

using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel;

using Configuration.SecurityForExchange.Notifications;

namespace Ui.Mmc.Implementation.Nodes.Notifications.ViewModel
{
    public sealed class NotificationListViewModel : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;
        /// <summary>
        /// Passed only to the processed-mail children (infected objects and attachment filtering);
        /// the antispam children get _notificationTemplateEditor instead.
        /// </summary>
        private readonly IMailTemplateEditor _mailTemplateEditor;
        private readonly INotificationTemplateEditor _notificationTemplateEditor;
        /// <summary>
        /// Supplies the default templates for the infected and attachment filtering children only;
        /// the system-event children are built without defaults.
        /// </summary>
        private readonly INotificationListSubset5 _defaultNotificationSettings;
        private readonly IAntispamNotificationSubset _antispamDefaultNotificationSettings;

        #region Construction
        public NotificationListViewModel(IResourceProvider resourceProvider, ProfileCentralizationViewModel profileCentralization, IMailTemplateEditor mailTemplateEditor, INotificationTemplateEditor notificationTemplateEditor, EmailSendingSettingsViewModel emailSendingSettings,
            INotificationListSubset5 defaultNotificationSettings, IAntispamNotificationSubset antispamDefaultNotificationSettings, EmailConfigurationWarningViewModel emailConfigurationWarningViewModel)
        {
            EmailSendingSettings = emailSendingSettings;
            _resourceProvider = resourceProvider;
            ProfileCentralization = profileCentralization;
            _mailTemplateEditor = mailTemplateEditor;
            _notificationTemplateEditor = notificationTemplateEditor;
            _defaultNotificationSettings = defaultNotificationSettings;
            _antispamDefaultNotificationSettings = antispamDefaultNotificationSettings;
            EmailConfigurationWarningViewModel = emailConfigurationWarningViewModel;
        }

        #endregion

        private INotificationListSubset5 _notificationListSubset = null;
        public INotificationListSubset5 NotificationListSubset
        {
            get
            {
                // Write-only: the subset is consumed by the setter to build child view models and
                // cannot be read back through this property.
                throw new NotSupportedException();
            }
            set
            {
                // Stored before the children are built so that
                // DoSendNotificationsToInternalUsersOnly reads and writes the same subset object.
                _notificationListSubset = value;
                InfectedObjectsNotifications = CreateNotificationSettingsViewModels(_notificationListSubset.InfectedEmailNotificationSettings, _defaultNotificationSettings.InfectedEmailNotificationSettings);
                AttachmentFilteringNotifications = CreateNotificationSettingsViewModels(_notificationListSubset.AttachmentFilteringEmailNotificationSettings, _defaultNotificationSettings.AttachmentFilteringEmailNotificationSettings);
                // BasesNotifications, SystemErrorsNotifications, LicenseNotifications and
                // BulkMessagesFilteringNotifications all receive the same localized
                // additional-addresses-not-specified message.
                BasesNotifications = new CommonSystemEventsNotificationsSettingsViewModel(_notificationListSubset.BasesNotificationsSettings, _resourceProvider.GetString_AdditionalAddressesNotSpecifiedErrorMessage());
                SystemErrorsNotifications = new CommonSystemEventsNotificationsSettingsViewModel(_notificationListSubset.ErrorsNotificationsSettings, _resourceProvider.GetString_AdditionalAddressesNotSpecifiedErrorMessage());
                // Stored in a property typed as LicenseNotificationViewModel, while the instance
                // is the subclass that also exposes DoSaveToEventLog.
                LicenseNotifications = new LicenseNotificationWithEventLogViewModel(_notificationListSubset.LicenseNotificationsSettings, _resourceProvider.GetString_AdditionalAddressesNotSpecifiedErrorMessage());
                BulkMessagesFilteringNotifications = new SystemEventsNotificationSettingsViewModel(_notificationListSubset.BulkMessagesFilteringNotificationSettings, _resourceProvider.GetString_AdditionalAddressesNotSpecifiedErrorMessage());

                // Called once after all six children are replaced, not once per property.
                OnPropertiesChanged();
            }
        }

        public IAntispamNotificationSubset AntispamNotificationSubset
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                // Independent of NotificationListSubset; the two subsets can be assigned in either
                // order, and each assignment replaces AntispamNotifications with a new instance.
                AntispamNotifications = new AntispamNotificationViewModel(value, _antispamDefaultNotificationSettings, _resourceProvider, _notificationTemplateEditor);
                OnPropertiesChanged();
            }
        }

        public EmailSendingSettingsViewModel EmailSendingSettings { get; private set; }

        public ProfileCentralizationViewModel ProfileCentralization { get; private set; }

        public EmailConfigurationWarningViewModel EmailConfigurationWarningViewModel { get; private set; }

        public ProcessedMailNotificationWithTemplateViewModel InfectedObjectsNotifications { get; private set; }

        public ProcessedMailNotificationWithTemplateViewModel AttachmentFilteringNotifications { get; private set; }

        public CommonSystemEventsNotificationsSettingsViewModel BasesNotifications { get; private set; }

        public LicenseNotificationViewModel LicenseNotifications { get; private set; }

        public SystemEventsNotificationSettingsViewModel BulkMessagesFilteringNotifications { get; private set; }

        public CommonSystemEventsNotificationsSettingsViewModel SystemErrorsNotifications { get; private set; }

        public AntispamNotificationViewModel AntispamNotifications { get; private set; }

        public bool DoSendNotificationsToInternalUsersOnly
        {
            get { return _notificationListSubset.SendNotificationsToInternalUsersOnly; }
            set
            {
                // Assigning the current value returns early, so no write and no change
                // notification happen.
                if(_notificationListSubset.SendNotificationsToInternalUsersOnly == value)
                {
                    return;
                }

                _notificationListSubset.SendNotificationsToInternalUsersOnly = value;
                InvokePropertyChanged(() => DoSendNotificationsToInternalUsersOnly);
            }
        }

        #region Private Methods

        private ProcessedMailNotificationWithTemplateViewModel CreateNotificationSettingsViewModels(IProcessedEmailNotificationSettings processedEmailNotificationSettings, IProcessedEmailNotificationSettings defaultProcessedEmailNotificationSettings)
        {
            // Pairs one category's current settings with its defaults, using the shared resource
            // provider and mail template editor; the infected and attachment filtering children
            // both come from here.
            return new ProcessedMailNotificationWithTemplateViewModel(processedEmailNotificationSettings, defaultProcessedEmailNotificationSettings, _resourceProvider, _mailTemplateEditor);
        }

        #endregion
    }
}
