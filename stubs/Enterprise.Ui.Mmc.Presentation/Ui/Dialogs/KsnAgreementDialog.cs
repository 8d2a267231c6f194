// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Dialogs.KsnAgreement, .Controls.Reports.ViewModel, .ViewModel): the KSN agreement, answered by the host's dialog answerer, the warning that e-mail sending is not set up, and the tester of a remote operation.
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.Presentation.Dialogs.KsnAgreement
{
    public interface IKsnAgreementDialog
    {
        void ShowKsnAgreement();
    }

    public sealed class KsnAgreementText
    {
        public KsnAgreementText(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    public sealed class KsnAgreementDialog : IKsnAgreementDialog
    {
        private readonly Func<object, DialogResult> _showDialog;
        private readonly string _agreement;

        public KsnAgreementDialog(Func<object, DialogResult> showDialog, string agreement)
        {
            _showDialog = showDialog;
            _agreement = agreement;
        }

        public void ShowKsnAgreement()
        {
            _showDialog(new KsnAgreementText(_agreement));
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Reports.ViewModel
{
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public class EmailConfigurationWarningViewModel : ViewModelBase
    {
        public EmailConfigurationWarningViewModel(IEmailConfigurationProvider emailConfigurationProvider)
        {
            emailConfigurationProvider.OnConfigurationChanged += OnPropertiesChanged;
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    using System.Windows.Forms;
    using Microsoft.ManagementConsole.Advanced;

    public interface IRemoteOperationTester
    {
        void TestRemoteOperation(Action operation, string runningMessage, string successMessage, string failedMessage);
    }

    public sealed class MessageBoxRemoteOperationTester : IRemoteOperationTester
    {
        private readonly Func<MessageBoxParameters, DialogResult> _showMessageBox;
        private readonly string _caption;

        public MessageBoxRemoteOperationTester(Func<MessageBoxParameters, DialogResult> showMessageBox, string caption)
        {
            _showMessageBox = showMessageBox;
            _caption = caption;
        }

        public void TestRemoteOperation(Action operation, string runningMessage, string successMessage, string failedMessage)
        {
            try
            {
                operation();
            }
            catch (Exception exception)
            {
                _showMessageBox(new MessageBoxParameters { Caption = _caption, Text = failedMessage + Environment.NewLine + exception.Message, Buttons = MessageBoxButtons.OK, Icon = MessageBoxIcon.Error });
                return;
            }
            _showMessageBox(new MessageBoxParameters { Caption = _caption, Text = successMessage, Buttons = MessageBoxButtons.OK, Icon = MessageBoxIcon.Information });
        }
    }
}
