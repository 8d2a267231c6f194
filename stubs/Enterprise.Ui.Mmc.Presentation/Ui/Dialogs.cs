// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Dialogs): modal dialogs and message boxes, answered without a window.
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;

namespace Enterprise.Ui.Mmc.Presentation.Dialogs
{
    public interface IDialogPresenter
    {
        DialogResult ShowDialog(MessageBoxParameters parameters);

        DialogResult ShowDialog(Form dialog);
    }

    public sealed class DialogPresenter : IDialogPresenter
    {
        private readonly Func<MessageBoxParameters, DialogResult> _showMessageBox;

        public DialogPresenter(Func<MessageBoxParameters, DialogResult> showMessageBox)
        {
            _showMessageBox = showMessageBox;
        }

        public event Func<Form, DialogResult> FormShown;

        public DialogResult ShowDialog(MessageBoxParameters parameters)
        {
            return _showMessageBox(parameters);
        }

        public DialogResult ShowDialog(Form dialog)
        {
            var answer = FormShown;
            return answer != null ? answer(dialog) : DialogResult.Cancel;
        }
    }
}
