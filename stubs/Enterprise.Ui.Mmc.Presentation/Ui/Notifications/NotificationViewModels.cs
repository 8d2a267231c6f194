// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel, .Dialogs.MailTemplateEditor): the notification settings viewmodels and the template editors, answered by the host's dialog answerer.
using System;
using System.Windows.Forms;
using Enterprise.Common;
using Enterprise.Configuration.Subsets.Notifications;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Configuration.Subsets.Notifications
{
    public interface ICommonSystemEventsNotificationsSettings
    {
        bool NotifyAdministrator { get; set; }

        bool NotifyAdditionalAddresses { get; set; }

        string AdditionalAddresses { get; set; }
    }

    public interface IEmailMessageSettings
    {
        bool IsEnabled { get; set; }

        string Addresses { get; set; }

        string SubjectTemplate { get; set; }

        string BodyTemplate { get; set; }
    }

    public interface ITemplateNotificationSettings
    {
        bool IsEnabled { get; set; }

        string BodyTemplate { get; set; }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Dialogs.MailTemplateEditor
{
    public sealed class MailTemplate
    {
        public string Title { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string DefaultSubject { get; set; }

        public string DefaultBody { get; set; }
    }

    public interface IMailTemplateEditor
    {
        void EditTemplate(MailTemplate template, Action<MailTemplate> onEdited);
    }

    public interface INotificationTemplateEditor
    {
        void EditTemplate(MailTemplate template, Action<MailTemplate> onEdited);
    }

    public sealed class DialogTemplateEditor : IMailTemplateEditor, INotificationTemplateEditor
    {
        private readonly Func<object, DialogResult> _showDialog;

        public DialogTemplateEditor(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public void EditTemplate(MailTemplate template, Action<MailTemplate> onEdited)
        {
            if (_showDialog(template) == DialogResult.OK)
            {
                onEdited(template);
            }
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Notifications.ViewModel
{
    public class CommonSystemEventsNotificationsSettingsViewModel : ViewModelBase
    {
        private readonly ICommonSystemEventsNotificationsSettings _settings;

        public CommonSystemEventsNotificationsSettingsViewModel(ICommonSystemEventsNotificationsSettings settings, string addressesNotSpecifiedMessage)
        {
            _settings = settings;
            AddValidatedProperty(() => AdditionalAddresses, () => !NotifyAdditionalAddresses || AdditionalAddresses.IsNotBlank(), addressesNotSpecifiedMessage);
        }

        public bool NotifyAdministrator
        {
            get { return _settings.NotifyAdministrator; }
            set
            {
                _settings.NotifyAdministrator = value;
                OnThisPropertyChanged();
            }
        }

        public bool NotifyAdditionalAddresses
        {
            get { return _settings.NotifyAdditionalAddresses; }
            set
            {
                _settings.NotifyAdditionalAddresses = value;
                OnThisPropertyChanged();
            }
        }

        public string AdditionalAddresses
        {
            get { return _settings.AdditionalAddresses; }
            set
            {
                _settings.AdditionalAddresses = value;
                OnThisPropertyChanged();
            }
        }
    }

    public class LicenseNotificationViewModel : CommonSystemEventsNotificationsSettingsViewModel
    {
        public LicenseNotificationViewModel(ICommonSystemEventsNotificationsSettings settings, string addressesNotSpecifiedMessage)
            : base(settings, addressesNotSpecifiedMessage)
        {
        }
    }

    public sealed class NotificationWithTemplateEditingViewModel : ViewModelBase
    {
        private readonly ITemplateNotificationSettings _settings;

        public NotificationWithTemplateEditingViewModel(ITemplateNotificationSettings settings, INotificationTemplateEditor templateEditor, string title, string defaultBodyTemplate)
        {
            _settings = settings;
            Title = title;
            EditTemplateCommand = new CommandSkeleton(() => templateEditor.EditTemplate(
                new MailTemplate { Title = title, Body = BodyTemplate, DefaultBody = defaultBodyTemplate },
                template => BodyTemplate = template.Body));
        }

        public string Title { get; private set; }

        public CommandSkeleton EditTemplateCommand { get; private set; }

        public string BodyTemplate
        {
            get { return _settings.BodyTemplate; }
            set
            {
                _settings.BodyTemplate = value;
                OnThisPropertyChanged();
            }
        }
    }

    public class PredefinedNotificationReceiverWithTemplateEditingViewModel : ViewModelBase
    {
        private readonly IEmailMessageSettings _settings;

        public PredefinedNotificationReceiverWithTemplateEditingViewModel(IEmailMessageSettings emailMessageSettings, IMailTemplateEditor templateEditor, string title, string defaultSubject, string defaultBody)
        {
            _settings = emailMessageSettings;
            Title = title;
            EditTemplateCommand = new CommandSkeleton(() => templateEditor.EditTemplate(
                new MailTemplate { Title = title, Subject = _settings.SubjectTemplate, Body = _settings.BodyTemplate, DefaultSubject = defaultSubject, DefaultBody = defaultBody },
                template =>
                {
                    _settings.SubjectTemplate = template.Subject;
                    _settings.BodyTemplate = template.Body;
                    OnPropertiesChanged();
                }));
        }

        public string Title { get; private set; }

        public CommandSkeleton EditTemplateCommand { get; private set; }

        public bool IsEnabled
        {
            get { return _settings.IsEnabled; }
            set
            {
                _settings.IsEnabled = value;
                OnThisPropertyChanged();
            }
        }
    }

    public sealed class EditableNotificationReceiverWithTemplateEditingViewModel : PredefinedNotificationReceiverWithTemplateEditingViewModel
    {
        private readonly IEmailMessageSettings _settings;

        public EditableNotificationReceiverWithTemplateEditingViewModel(IEmailMessageSettings emailMessageSettings, IMailTemplateEditor templateEditor, string title, string templateHeader,
            string defaultSubject, string defaultBody, string addressesNotSpecifiedMessage)
            : base(emailMessageSettings, templateEditor, title, defaultSubject, defaultBody)
        {
            _settings = emailMessageSettings;
            AddValidatedProperty(() => Addresses, () => !IsEnabled || Addresses.IsNotBlank(), addressesNotSpecifiedMessage);
        }

        public string Addresses
        {
            get { return _settings.Addresses; }
            set
            {
                _settings.Addresses = value;
                OnThisPropertyChanged();
            }
        }
    }
}
