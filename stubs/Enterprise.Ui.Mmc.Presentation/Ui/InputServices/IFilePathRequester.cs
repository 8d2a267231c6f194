// Stand-in for the maker's framework (Enterprise.Ui.Mmc.InputServices): asks the user for a file path; the file dialog is the host's, which answers the request.
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.InputServices
{
    public interface IFilePathRequester
    {
        void RequestFilePath(string proposedFileName, string filter, Action<string> filePathProvided);
    }

    public sealed class FilePathRequest
    {
        public FilePathRequest(string proposedFileName, string filter)
        {
            ProposedFileName = proposedFileName;
            Filter = filter;
        }

        public string ProposedFileName { get; private set; }

        public string Filter { get; private set; }

        public string FilePath { get; set; }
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
            var request = new FilePathRequest(proposedFileName, filter);
            if (_showDialog(request) == DialogResult.OK && !string.IsNullOrEmpty(request.FilePath))
            {
                filePathProvided(request.FilePath);
            }
        }
    }
}
