// Stand-in for the maker's framework (Enterprise.Common.Interop.Interfaces, Enterprise.Common.Ui): the directory objects the object picker returns.
using System;

namespace Enterprise.Common.Interop.Interfaces
{
    public sealed class ObjectSelection
    {
        public ObjectSelection(string name, string userPrincipalName, Guid objectGuid, bool isContainer)
        {
            Name = name;
            UserPrincipalName = userPrincipalName;
            ObjectGuid = objectGuid;
            Container = isContainer;
        }

        public string Name { get; private set; }

        public string UserPrincipalName { get; private set; }

        internal Guid ObjectGuid { get; private set; }

        internal bool Container { get; private set; }
    }
}

namespace Enterprise.Common.Ui
{
    using Enterprise.Common.Interop.Interfaces;

    public static class ObjectSelectionExtensions
    {
        public static Guid GetGuid(this ObjectSelection selection)
        {
            return selection.ObjectGuid;
        }

        public static bool IsContainer(this ObjectSelection selection)
        {
            return selection.Container;
        }
    }
}
