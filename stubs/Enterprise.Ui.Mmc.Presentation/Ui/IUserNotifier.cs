// Stand-in for the maker's framework (Enterprise.Ui.Mmc): tells the user of an error or a warning in a message box.
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc
{
    public interface IUserNotifier
    {
        void ShowError(string message);

        void Notify(MessageBoxIcon icon, string message);
    }

    public sealed class MessageBoxUserNotifier : IUserNotifier
    {
        private readonly Func<MessageBoxParameters, DialogResult> _showMessageBox;
        private readonly string _caption;

        public MessageBoxUserNotifier(Func<MessageBoxParameters, DialogResult> showMessageBox, string caption)
        {
            _showMessageBox = showMessageBox;
            _caption = caption;
        }

        public void ShowError(string message)
        {
            Notify(MessageBoxIcon.Error, message);
        }

        public void Notify(MessageBoxIcon icon, string message)
        {
            _showMessageBox(new MessageBoxParameters { Caption = _caption, Text = message, Buttons = MessageBoxButtons.OK, Icon = icon });
        }
    }
}
