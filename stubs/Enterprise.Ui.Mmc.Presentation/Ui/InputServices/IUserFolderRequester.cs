// Stand-in for the maker's framework (Enterprise.Ui.Mmc.InputServices): asks the user for a folder; the folder dialog is the host's, which answers the request.
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.InputServices
{
    public interface IUserFolderRequester
    {
        void RequestFolder(Action<string> folderProvided, bool showNewFolderButton);
    }

    public sealed class FolderRequest
    {
        public string FolderPath { get; set; }
    }

    public sealed class UserFolderRequester : IUserFolderRequester
    {
        private readonly Func<object, DialogResult> _showDialog;

        public UserFolderRequester(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public void RequestFolder(Action<string> folderProvided, bool showNewFolderButton)
        {
            var request = new FolderRequest();
            if (_showDialog(request) == DialogResult.OK && !string.IsNullOrEmpty(request.FolderPath))
            {
                folderProvided(request.FolderPath);
            }
        }
    }
}
