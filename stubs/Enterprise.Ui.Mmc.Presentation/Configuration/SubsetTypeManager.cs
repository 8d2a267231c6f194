// Stand-in for the maker's framework (Enterprise.Configuration.Persistence): a subset object with the default values of its type filled in.
using System;

namespace Enterprise.Configuration.Persistence
{
    public static class SubsetTypeManager
    {
        public static object GetSubsetWithDefaultValues(object subset, Type subsetType)
        {
            foreach (var property in SubsetTypes.GetSubsetProperties(subsetType))
            {
                property.GetValue(subset, null);
            }
            return subset;
        }
    }
}
