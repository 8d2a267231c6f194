/*
 * Groups the antispam notification settings into three template-editing view models: spam, mass
 * mail and phishing. Each is built from the matching settings entry, the shared notification
 * template editor, a localized title and the body template of the same category taken from
 * defaultSettings.
 */
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

using Configuration.SecurityForExchange.Notifications;

namespace Ui.Mmc.Implementation.Nodes.Notifications.ViewModel
{
    public sealed class AntispamNotificationViewModel : ViewModelBase
    {
        #region Construction

        public AntispamNotificationViewModel(IAntispamNotificationSubset settings, IAntispamNotificationSubset defaultSettings, IResourceProvider resourceProvider, INotificationTemplateEditor templateEditor)
        {

            // Only BodyTemplate is taken from the defaults here; no subject template is passed for
            // these three categories.
            Spam = new NotificationWithTemplateEditingViewModel(settings.SpamNotificationSettings, templateEditor, resourceProvider.GetString_Antispam_Spam(), defaultSettings.SpamNotificationSettings.BodyTemplate);
            Massmail = new NotificationWithTemplateEditingViewModel(settings.MassMailNotificationSettings, templateEditor, resourceProvider.GetString_Antispam_MassMail(), defaultSettings.MassMailNotificationSettings.BodyTemplate);
            Phishing = new NotificationWithTemplateEditingViewModel(settings.PhishingNotificationSettings, templateEditor, resourceProvider.GetString_Antispam_Phishing(), defaultSettings.PhishingNotificationSettings.BodyTemplate);
        }

        #endregion

        public NotificationWithTemplateEditingViewModel Spam { get; private set; }
        public NotificationWithTemplateEditingViewModel Massmail { get; private set; }
        public NotificationWithTemplateEditingViewModel Phishing { get; private set; }
    }
}
