// Stand-in for the maker's framework (Enterprise.Common.Helpers): a two-way value map.
using System;
using System.Collections.Generic;

namespace Enterprise.Common.Helpers
{
    public sealed class OneToOneMapper<TFirst, TSecond>
    {
        private readonly Dictionary<TFirst, TSecond> _forward = new Dictionary<TFirst, TSecond>();
        private readonly Dictionary<TSecond, TFirst> _backward = new Dictionary<TSecond, TFirst>();

        public OneToOneMapper<TFirst, TSecond> DefineMapping(TFirst first, TSecond second)
        {
            _forward.Add(first, second);
            _backward.Add(second, first);
            return this;
        }

        public TSecond Map(TFirst value)
        {
            TSecond result;
            if (!_forward.TryGetValue(value, out result))
            {
                throw new InvalidEnumValueException(value);
            }
            return result;
        }

        public TFirst MapBackward(TSecond value)
        {
            TFirst result;
            if (!_backward.TryGetValue(value, out result))
            {
                throw new InvalidEnumValueException(value);
            }
            return result;
        }
    }
}
