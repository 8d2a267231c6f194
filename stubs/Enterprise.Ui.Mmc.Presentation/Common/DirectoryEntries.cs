// Stand-in for the maker's framework (Enterprise.Common.ActiveDirectory, Enterprise.Common.Ui): display names of directory objects, and picking them.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;

namespace Enterprise.Common.ActiveDirectory
{
    public static class DirectoryEntryFactoryExtensions
    {
        public static string GetDisplayNameWithDomainOrErrorMessage(this IDirectoryEntryFactory directoryEntryFactory, string objectGuid, IResourceProvider resourceProvider)
        {
            return ExceptionHandling.CriticalExceptionSafeHandle(() => directoryEntryFactory.GetDisplayName(new Guid(objectGuid)), exception => exception.Message);
        }
    }
}

namespace Enterprise.Common.Ui
{
    public static class SelectActiveDirectoryObjectHelper
    {
        public static IEnumerable<ObjectSelection> PickAdItems(IAdObjectPicker adObjectPicker, bool multiSelect)
        {
            var picked = adObjectPicker.PickAdUsers().ToList();
            return multiSelect ? picked : picked.Take(1);
        }

        public static Guid GetGuid(ObjectSelection objectSelection)
        {
            return objectSelection.GetGuid();
        }
    }
}
