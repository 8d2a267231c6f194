// Stand-in for the maker's framework (Enterprise.Common): argument guards over named values.
using System;

namespace Enterprise.Common
{
    public static class AdvancedGuard
    {
        public static void CheckValuesNotNull(object namedValues)
        {
            if (namedValues == null)
            {
                throw new ArgumentNullException("namedValues");
            }
            if (!namedValues.GetType().Name.Contains("AnonymousType"))
            {
                return;
            }
            foreach (var property in namedValues.GetType().GetProperties())
            {
                if (property.GetValue(namedValues, null) == null)
                {
                    throw new ArgumentNullException(property.Name);
                }
            }
        }

        public static void CheckValuesNotNull(params object[] values)
        {
            for (var index = 0; index < values.Length; index++)
            {
                if (values[index] == null)
                {
                    throw new ArgumentNullException("value #" + index);
                }
            }
        }
    }
}
