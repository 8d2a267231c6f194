// Stand-in for the maker's framework (Enterprise.Common.ActiveDirectory, Enterprise.Common.Interop.Interfaces): the directory object picker, answered by the host's dialog answerer, and the resolver of account names.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;

namespace Enterprise.Common.Interop.Interfaces
{
    public sealed class ActiveDirectoryItem
    {
        private readonly string _sid;

        public ActiveDirectoryItem(string sid, string name)
        {
            _sid = sid;
            Name = name;
        }

        public string Name { get; private set; }

        public string GetSid()
        {
            return _sid;
        }
    }

    public interface IAdObjectPicker
    {
        IEnumerable<ActiveDirectoryItem> PickAdItems(bool multiSelect, bool pickComputers, bool pickUsersAndGroups);

        IEnumerable<ObjectSelection> PickAdUsers();
    }
}

namespace Enterprise.Common.ActiveDirectory
{
    public interface IDirectoryEntryFactory
    {
        string GetDisplayNameWithDomainOrErrorMessageForSid(string sid, IResourceProvider resourceProvider);

        string GetDisplayName(Guid objectGuid);
    }

    public sealed class AdObjectPickRequest
    {
        public AdObjectPickRequest(bool multiSelect)
        {
            MultiSelect = multiSelect;
            Picked = new List<ActiveDirectoryItem>();
        }

        public bool MultiSelect { get; private set; }

        public List<ActiveDirectoryItem> Picked { get; private set; }
    }

    public sealed class AdUserPickRequest
    {
        public AdUserPickRequest()
        {
            Picked = new List<ObjectSelection>();
        }

        public List<ObjectSelection> Picked { get; private set; }
    }

    public sealed class DialogAdObjectPicker : IAdObjectPicker
    {
        private readonly Func<object, DialogResult> _showDialog;

        public DialogAdObjectPicker(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public IEnumerable<ActiveDirectoryItem> PickAdItems(bool multiSelect, bool pickComputers, bool pickUsersAndGroups)
        {
            var request = new AdObjectPickRequest(multiSelect);
            return _showDialog(request) == DialogResult.OK ? request.Picked : new List<ActiveDirectoryItem>();
        }

        public IEnumerable<ObjectSelection> PickAdUsers()
        {
            var request = new AdUserPickRequest();
            return _showDialog(request) == DialogResult.OK ? request.Picked : new List<ObjectSelection>();
        }
    }
}
