// Stand-in for the maker's framework (Enterprise.Common.ExtensionAlgorithms): hands the elements of a sequence to actions in turn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Common.ExtensionAlgorithms
{
    public static class EnumerableAlgorithms
    {
        public static void GetMultiple<T>(this IEnumerable<T> items, params Action<T>[] actions)
        {
            var list = items.ToList();
            if (list.Count < actions.Length)
            {
                throw new FormatException(string.Format("Expected {0} values, found {1}", actions.Length, list.Count));
            }
            for (var index = 0; index < actions.Length; index++)
            {
                actions[index](list[index]);
            }
        }
    }
}
