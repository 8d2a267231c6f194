// Stand-in for the maker's framework (Enterprise.Common, .Collections): white-space, delegate and sequence helpers.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Enterprise.Common
{
    public static class WhiteSpaceExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static string NormalizeWhiteSpaces(this string value)
        {
            return value == null ? null : Regex.Replace(value.Trim(), @"\s+", " ");
        }
    }

    public static class FuncExtensions
    {
        public static Func<T> ToNotNullResultGuarded<T>(this Func<T> func) where T : class
        {
            return () => func().GetNotNull(() => new InvalidOperationException("The function returned null"));
        }
    }
}

namespace Enterprise.Common.Collections
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }
    }
}
