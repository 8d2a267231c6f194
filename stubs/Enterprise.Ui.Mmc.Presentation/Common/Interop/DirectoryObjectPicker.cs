// Stand-in for the maker's framework (Enterprise.Common.Interop): the directory object picker dialog, handed to the host as a request it answers with the picked objects (no window).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Enterprise.Common.Interop.Interfaces
{
    public sealed class DirectoryObjectPickRequest
    {
        public DirectoryObjectPickRequest()
        {
            Picked = new List<ObjectSelection>();
        }

        public List<ObjectSelection> Picked { get; private set; }
    }

    public sealed class DirectoryObjectPicker : IAdObjectPicker
    {
        private readonly Func<object, DialogResult> _showDialog;

        public DirectoryObjectPicker(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public IEnumerable<ObjectSelection> PickAdUsers()
        {
            var request = new DirectoryObjectPickRequest();
            return _showDialog(request) == DialogResult.OK ? request.Picked : new List<ObjectSelection>();
        }
    }
}
