// Stand-in for the maker's framework (Enterprise.Ui.Mmc.InputServices): asks the user for a file path with a file dialog, answered by the host.
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.InputServices
{
    public interface IFilePathRequester
    {
        void RequestFilePath(string proposedFileName, string filter, Action<string> filePathProvided);
    }

    public sealed class SaveFilePathRequester : IFilePathRequester
    {
        private readonly Func<object, DialogResult> _showDialog;

        public SaveFilePathRequester(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public void RequestFilePath(string proposedFileName, string filter, Action<string> filePathProvided)
        {
            using (var dialog = new SaveFileDialog { FileName = proposedFileName, Filter = filter })
            {
                if (_showDialog(dialog) == DialogResult.OK)
                {
                    filePathProvided(dialog.FileName);
                }
            }
        }
    }
}
