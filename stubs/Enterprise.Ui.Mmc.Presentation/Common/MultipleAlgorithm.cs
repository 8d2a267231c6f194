// Stand-in for the maker's framework (Enterprise.Common.ExtensionAlgorithms): hands each value of a sequence to its own receiver.
using System;
using System.Collections.Generic;

namespace Enterprise.Common.ExtensionAlgorithms
{
    public static class MultipleAlgorithm
    {
        public static void GetMultiple(IEnumerable<int> values, params Action<int>[] receivers)
        {
            values.GetMultiple(receivers);
        }
    }
}
