// Stand-in for the directory objects of Active Directory (users, groups, containers) that the object picker returns and the directory entries name.
using System;
using System.Collections.Generic;
using System.Linq;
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
