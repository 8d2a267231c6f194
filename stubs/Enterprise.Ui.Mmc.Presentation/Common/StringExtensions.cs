// Stand-in for the maker's framework (Enterprise.Common, .ExtensionAlgorithms): string helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Common
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool IsNotBlank(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public static bool EqualsIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Enterprise.Common.ExtensionAlgorithms
{
    public static class StringEnumerableExtensions
    {
        public static bool Contains(this IEnumerable<string> items, string value, StringComparison comparison)
        {
            return items.Any(item => string.Equals(item, value, comparison));
        }
    }
}
