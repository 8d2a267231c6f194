// Stand-in for the maker's framework (Enterprise.Ui.Mmc): telling the user something in a message box.
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc
{
    public interface IUserNotifier
    {
        void Notify(MessageBoxIcon icon, string message);
    }

    public sealed class MessageBoxUserNotifier : IUserNotifier
    {
        private readonly IDialogPresenter _dialogPresenter;
        private readonly string _caption;

        public MessageBoxUserNotifier(IDialogPresenter dialogPresenter, string caption)
        {
            _dialogPresenter = dialogPresenter;
            _caption = caption;
        }

        public void Notify(MessageBoxIcon icon, string message)
        {
            _dialogPresenter.ShowDialog(new MessageBoxParameters { Caption = _caption, Text = message, Buttons = MessageBoxButtons.OK, Icon = icon });
        }
    }
}
