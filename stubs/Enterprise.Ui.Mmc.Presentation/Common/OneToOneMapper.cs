// Stand-in for the maker's framework (Enterprise.Common.Helpers): a map between two sets of values, one to one.
using System.Collections.Generic;

namespace Enterprise.Common.Helpers
{
    public sealed class OneToOneMapper<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();

        public OneToOneMapper<TKey, TValue> DefineMapping(TKey key, TValue value)
        {
            _values.Add(key, value);
            return this;
        }

        public TValue Map(TKey key)
        {
            TValue value;
            if (!_values.TryGetValue(key, out value))
            {
                throw new KeyNotFoundException(string.Format("No mapping for {0}", key));
            }
            return value;
        }
    }
}
