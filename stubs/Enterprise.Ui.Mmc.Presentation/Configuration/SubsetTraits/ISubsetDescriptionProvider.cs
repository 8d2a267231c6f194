// Stand-in for the maker's framework (Enterprise.Configuration.SubsetTraits, Enterprise.Common.Helpers.FlaggedEnum): descriptions of the known subsets, and the values of an enum.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Configuration.SubsetTraits
{
    public sealed class SubsetDescription
    {
        public SubsetDescription(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }

    public interface ISubsetDescriptionProvider
    {
        IEnumerable<SubsetDescription> GetSubsetDescriptions();
    }
}

namespace Enterprise.Common.Helpers.FlaggedEnum
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>().Distinct();
        }
    }
}
