/*
 * Turns one processed-mail notification settings object into four receiver view models:
 * administrator, sender, recipients and additional addresses. It also exposes the event-log flag.
 * Each receiver is bound to its own message-settings entry and gets the template editor, a
 * localized title, and the subject and body templates of the same receiver from the default
 * settings. Additional addresses uses the editable receiver type, which also takes a template
 * header and the not-specified error message.
 */
using System.Linq.Expressions;

using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Configuration.SecurityForExchange.Notifications;

namespace Ui.Mmc.Implementation.Nodes.Notifications.ViewModel
{
    public sealed class ProcessedMailNotificationWithTemplateViewModel : ViewModelBase
    {
        private readonly IProcessedEmailNotificationSettings _notificationSettings;

        #region Construction

        public ProcessedMailNotificationWithTemplateViewModel(IProcessedEmailNotificationSettings notificationSettings, IProcessedEmailNotificationSettings defaultEmailMessageSettings, IResourceProvider resourceProvider, IMailTemplateEditor templateEditor)
        {
            // The builder takes the settings as an argument, so running it before
            // _notificationSettings is assigned does not affect it. The field is used only by
            // DoSaveToEventLog.
            CreateNotificationReceiverViewModels(notificationSettings, defaultEmailMessageSettings, resourceProvider, templateEditor);

            _notificationSettings = notificationSettings;
        }

        #endregion

        public PredefinedNotificationReceiverWithTemplateEditingViewModel Administrator { get; private set; }

        public PredefinedNotificationReceiverWithTemplateEditingViewModel Sender { get; private set; }

        public PredefinedNotificationReceiverWithTemplateEditingViewModel Receivers { get; private set; }

        public EditableNotificationReceiverWithTemplateEditingViewModel AdditionalAddresses { get; private set; }

        public bool DoSaveToEventLog
        {
            get { return _notificationSettings.DoSaveToEventLog; }
            set
            {
                // An unchanged value returns early, so PropertyChanged fires only on a real
                // change.
                if(_notificationSettings.DoSaveToEventLog == value)
                {
                    return;
                }

                _notificationSettings.DoSaveToEventLog = value;
                InvokePropertyChanged(() => DoSaveToEventLog);
            }
        }

        /// <summary>
        /// Every receiver's defaults come from the entry for that same receiver in
        /// defaultEmailMessageSettings; for example, Sender takes its subject and body from
        /// defaultEmailMessageSettings.SenderEmailMessageSettings.
        /// </summary>
        private void CreateNotificationReceiverViewModels(IProcessedEmailNotificationSettings notificationSettings, IProcessedEmailNotificationSettings defaultEmailMessageSettings, IResourceProvider resourceProvider, IMailTemplateEditor templateEditor)
        {
            Administrator = new PredefinedNotificationReceiverWithTemplateEditingViewModel(notificationSettings.AdministratorEmailMessageSettings, templateEditor,
                                                                                           resourceProvider.GetString_Common_Administrator(), defaultEmailMessageSettings.AdministratorEmailMessageSettings.SubjectTemplate, defaultEmailMessageSettings.AdministratorEmailMessageSettings.BodyTemplate);
            Sender = new PredefinedNotificationReceiverWithTemplateEditingViewModel(notificationSettings.SenderEmailMessageSettings, templateEditor, resourceProvider.GetString_Notification_Sender(), defaultEmailMessageSettings.SenderEmailMessageSettings.SubjectTemplate,
                                                                                    defaultEmailMessageSettings.SenderEmailMessageSettings.BodyTemplate                );
            Receivers = new PredefinedNotificationReceiverWithTemplateEditingViewModel(notificationSettings.ReceiversEmailMessageSettings, templateEditor, resourceProvider.GetString_Notification_Recipients(), defaultEmailMessageSettings.ReceiversEmailMessageSettings.SubjectTemplate,
                                                                                       defaultEmailMessageSettings.ReceiversEmailMessageSettings.BodyTemplate                );
            // Unlike the three predefined receivers, this one also takes a localized template
            // header and the error message for when no additional addresses are given.
            AdditionalAddresses = new EditableNotificationReceiverWithTemplateEditingViewModel(notificationSettings.AdditionalAddressesEmailMessageSettings, templateEditor,
                                                                                               resourceProvider.GetString_Notifications_AdditionalAddresses(), resourceProvider.GetString_Notifications_AdditionalAddressesTemplateHeader(),
                                                                                               defaultEmailMessageSettings.AdditionalAddressesEmailMessageSettings.SubjectTemplate,
                                                                                               defaultEmailMessageSettings.AdditionalAddressesEmailMessageSettings.BodyTemplate, resourceProvider.GetString_AdditionalAddressesNotSpecifiedErrorMessage());
        }
    }
}
