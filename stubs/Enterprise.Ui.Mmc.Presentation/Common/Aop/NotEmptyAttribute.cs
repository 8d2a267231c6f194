// Stand-in for the maker's framework (Enterprise.Common.Aop): marks a parameter that must not be empty.
using System;

namespace Enterprise.Common.Aop
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
    public sealed class NotEmptyAttribute : Attribute
    {
    }
}
