// Stand-in for the Active Directory domain: its users and groups by object GUID, and their display names.
using System;
using System.Collections.Generic;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;

namespace SecurityForExchange.Servers
{
    public static class DirectoryObjects
    {
        private static readonly Dictionary<Guid, ObjectSelection> Objects = new Dictionary<Guid, ObjectSelection>();

        public static ObjectSelection Add(string name, bool isGroup)
        {
            var directoryObject = new ObjectSelection(name, name + "@" + Environment.UserDomainName, Guid.NewGuid(), isGroup);
            lock (Objects)
            {
                Objects[directoryObject.GetGuidValue()] = directoryObject;
            }
            return directoryObject;
        }

        public static ObjectSelection Find(Guid objectGuid)
        {
            lock (Objects)
            {
                ObjectSelection directoryObject;
                return Objects.TryGetValue(objectGuid, out directoryObject) ? directoryObject : null;
            }
        }

        private static Guid GetGuidValue(this ObjectSelection directoryObject)
        {
            return Enterprise.Common.Ui.ObjectSelectionExtensions.GetGuid(directoryObject);
        }
    }

    public sealed class DirectoryEntryFactory : IDirectoryEntryFactory
    {
        public string GetDisplayName(Guid objectGuid)
        {
            var directoryObject = DirectoryObjects.Find(objectGuid);
            if (directoryObject == null)
            {
                throw new ActiveDirectoryAccessException(string.Format("There is no directory object {0}.", objectGuid));
            }
            return Environment.UserDomainName + "\\" + directoryObject.Name;
        }
    }
}
