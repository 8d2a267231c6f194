// Stand-in for the maker's framework (Enterprise.Common.ExtensionAlgorithms): hands each value of a sequence to its own receiver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Common.ExtensionAlgorithms
{
    public static class MultipleAlgorithm
    {
        public static void GetMultiple(IEnumerable<int> values, params Action<int>[] receivers)
        {
            var index = 0;
            foreach (var value in values.Take(receivers.Length))
            {
                receivers[index++](value);
            }
        }
    }
}
