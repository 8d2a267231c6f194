// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Dialogs): the modal dialog that hosts an editing view, with OK, Cancel and help.
using System.Windows;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.Presentation.Dialogs
{
    public class EditingDialog : Form
    {
        public EditingDialog(string caption, FrameworkElement view, IHelpExecuter helpExecuter)
        {
            Text = caption;
            View = view;
            HelpExecuter = helpExecuter;
        }

        public FrameworkElement View { get; private set; }

        public IHelpExecuter HelpExecuter { get; private set; }

        public System.Func<bool> OkCommandCanExecute { get; set; }

        public bool IsOkButtonDefault { get; set; }

        public string ValidationErrorMessage { get; private set; }

        public void SetValidationErrorMessage(string message)
        {
            ValidationErrorMessage = message;
        }
    }
}
