// Stand-in for the maker's framework (Enterprise.Common.Utilities): enum values marked obsolete.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Common.Utilities
{
    public static class EnumAttributeHelper
    {
        public static IEnumerable<T> GetObsoleteValues<T>()
        {
            return typeof(T).GetFields().Where(field => field.IsLiteral && field.IsDefined(typeof(ObsoleteAttribute), false)).Select(field => (T)field.GetValue(null)).ToArray();
        }
    }
}
