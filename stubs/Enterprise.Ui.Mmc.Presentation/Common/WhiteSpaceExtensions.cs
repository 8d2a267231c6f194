// Stand-in for the maker's framework (Enterprise.Common, .Collections): white-space, delegate, sequence and size helpers.
using System;
using System.Text.RegularExpressions;

namespace Enterprise.Common
{
    public static class WhiteSpaceExtensions
    {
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
    using System.Collections.Generic;
    using System.Linq;

    public static class JoinExtensions
    {
        public static string JoinToString<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items);
        }

        public static string JoinToString<T>(this IEnumerable<T> items, string separator, Func<T, string> format)
        {
            return string.Join(separator, items.Select(format));
        }
    }
}

namespace Enterprise.Common
{
    public static class BytesCalculator
    {
        private const long BytesInMegabyte = 1024 * 1024;

        public static long ConvertBytesToMegabytes(long bytes)
        {
            return bytes / BytesInMegabyte;
        }

        public static long ConvertMegabytesToBytes(long megabytes)
        {
            return megabytes * BytesInMegabyte;
        }
    }
}
