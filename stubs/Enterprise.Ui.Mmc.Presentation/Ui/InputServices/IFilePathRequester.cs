// Stand-in for the maker's framework (Enterprise.Ui.Mmc.InputServices): asks the user for a file to open or to save, through a request the host answers (no window).
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.InputServices
{
    public interface IFilePathRequester
    {
        void RequestFilePath(Action<string> filePathProvided);

        void RequestFilePath(string proposedFileName, string filter, Action<string> filePathProvided);
    }

    public sealed class FilePathRequest
    {
        public bool ForSaving { get; set; }

        public string Filter { get; set; }

        public string FileName { get; set; }
    }

    public sealed class FilePathRequester : IFilePathRequester
    {
        private readonly Func<object, DialogResult> _showDialog;
        private readonly bool _forSaving;
        private readonly string _filter;

        public FilePathRequester(Func<object, DialogResult> showDialog, bool forSaving, string filter)
        {
            _showDialog = showDialog;
            _forSaving = forSaving;
            _filter = filter;
        }

        public void RequestFilePath(Action<string> filePathProvided)
        {
            RequestFilePath(null, _filter, filePathProvided);
        }

        public void RequestFilePath(string proposedFileName, string filter, Action<string> filePathProvided)
        {
            var request = new FilePathRequest { ForSaving = _forSaving, Filter = filter ?? _filter, FileName = proposedFileName };
            if (_showDialog(request) == DialogResult.OK && !string.IsNullOrEmpty(request.FileName))
            {
                filePathProvided(request.FileName);
            }
        }
    }
}
