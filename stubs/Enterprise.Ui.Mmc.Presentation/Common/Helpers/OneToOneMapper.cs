// Stand-in for the maker's framework (Enterprise.Common.Helpers, .Helpers.FlaggedEnum): a two-way value map and enum values.
using System;
using System.Collections.Generic;
using System.Linq;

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

namespace Enterprise.Common.Helpers.FlaggedEnum
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> GetValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
