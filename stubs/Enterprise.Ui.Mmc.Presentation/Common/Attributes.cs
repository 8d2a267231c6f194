// Stand-in for the maker's framework (Enterprise.Common.Aop): a parameter that must not be empty.
using System;

namespace Enterprise.Common.Aop
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class NotEmptyAttribute : Attribute
    {
    }
}
