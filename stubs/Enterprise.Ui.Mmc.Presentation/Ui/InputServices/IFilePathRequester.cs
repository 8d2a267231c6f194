// Stand-in for the maker's framework (Enterprise.Ui.Mmc.InputServices): the requesters of a file path, a folder and a user name, answered by the host's dialog answerer.
using System;
using System.Windows.Forms;

namespace Enterprise.Ui.Mmc.InputServices
{
    public interface IFilePathRequester
    {
        void RequestFilePath(Action<string> onSelected);

        void RequestFilePath(string defaultFileName, string filter, Action<string> onSelected);
    }

    public interface IUserFolderRequester
    {
        void RequestFolder(Action<string> onSelected, bool showNewFolderButton);
    }

    public interface IUserNameRequester
    {
        void RequestUserName(Action<string> onSelected);
    }

    public enum InputKind
    {
        OpenFile,
        SaveFile,
        Folder,
        UserName
    }

    public sealed class InputRequest
    {
        public InputKind Kind { get; set; }

        public string Filter { get; set; }

        public string Value { get; set; }
    }

    public sealed class DialogInputRequester : IFilePathRequester, IUserFolderRequester, IUserNameRequester
    {
        private readonly Func<object, DialogResult> _showDialog;
        private readonly InputKind _kind;

        public DialogInputRequester(Func<object, DialogResult> showDialog, InputKind kind)
        {
            _showDialog = showDialog;
            _kind = kind;
        }

        public void RequestFilePath(Action<string> onSelected)
        {
            RequestFilePath(null, null, onSelected);
        }

        public void RequestFilePath(string defaultFileName, string filter, Action<string> onSelected)
        {
            Request(defaultFileName, filter, onSelected);
        }

        public void RequestFolder(Action<string> onSelected, bool showNewFolderButton)
        {
            Request(null, null, onSelected);
        }

        public void RequestUserName(Action<string> onSelected)
        {
            Request(null, null, onSelected);
        }

        private void Request(string proposed, string filter, Action<string> onSelected)
        {
            var request = new InputRequest { Kind = _kind, Filter = filter, Value = proposed };
            if (_showDialog(request) == DialogResult.OK && !string.IsNullOrWhiteSpace(request.Value))
            {
                onSelected(request.Value);
            }
        }
    }
}
