// Stand-in for the directory objects of Active Directory (users, groups, containers) that the object picker returns and the directory entries name.
using System;
using System.Collections.Generic;
using Enterprise.Common.Interop.Interfaces;

namespace SecurityForExchange.Servers
{
    public static class DirectoryObjects
    {
        private static readonly Dictionary<Guid, ObjectSelection> Objects = new Dictionary<Guid, ObjectSelection>();

        public static ObjectSelection Add(string name, string userPrincipalName, bool isContainer)
        {
            var objectGuid = Guid.NewGuid();
            var selection = new ObjectSelection(name, userPrincipalName, objectGuid, isContainer);
            lock (Objects)
            {
                Objects[objectGuid] = selection;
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
