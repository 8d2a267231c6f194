// Stand-in for the directory objects of Active Directory (users, groups, containers), the Windows object picker dialog that picks them and the directory entries that name them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;

namespace SecurityForExchange.Servers
{
    public static class DirectoryObjects
    {
        private static readonly Dictionary<Guid, ObjectSelection> Objects = new Dictionary<Guid, ObjectSelection>();

        public static ObjectSelection Add(string name, string userPrincipalName, bool isContainer)
        {
            var selection = new ObjectSelection(name, userPrincipalName, Guid.NewGuid(), isContainer);
            lock (Objects)
            {
                Objects[Enterprise.Common.Ui.ObjectSelectionExtensions.GetGuid(selection)] = selection;
            }
            return selection;
        }

        public static ObjectSelection[] All
        {
            get
            {
                lock (Objects)
                {
                    return Objects.Values.ToArray();
                }
            }
        }

        public static ObjectSelection Find(Guid objectGuid)
        {
            lock (Objects)
            {
                ObjectSelection selection;
                return Objects.TryGetValue(objectGuid, out selection) ? selection : null;
            }
        }
    }
}

namespace Enterprise.Common.Interop
{
    using SecurityForExchange.Servers;

    public sealed class AdObjectPickerDialog
    {
        public AdObjectPickerDialog(IEnumerable<ObjectSelection> candidates)
        {
            Candidates = candidates.ToList();
            Picked = new List<ObjectSelection>();
        }

        public IList<ObjectSelection> Candidates { get; private set; }

        public IList<ObjectSelection> Picked { get; private set; }
    }

    public sealed class AdObjectPicker : IAdObjectPicker
    {
        private readonly Func<object, DialogResult> _showDialog;

        public AdObjectPicker(Func<object, DialogResult> showDialog)
        {
            _showDialog = showDialog;
        }

        public IEnumerable<ObjectSelection> PickAdUsers()
        {
            var dialog = new AdObjectPickerDialog(DirectoryObjects.All);
            return _showDialog(dialog) == DialogResult.OK ? dialog.Picked.ToList() : new List<ObjectSelection>();
        }
    }
}

namespace Enterprise.Common.ActiveDirectory
{
    using SecurityForExchange.Servers;

    public sealed class DirectoryEntryFactory : IDirectoryEntryFactory
    {
        public string GetDisplayName(Guid objectGuid)
        {
            var selection = DirectoryObjects.Find(objectGuid);
            if (selection == null)
            {
                throw new InvalidOperationException("There is no such object on the server.");
            }
            return selection.Name;
        }
    }
}
