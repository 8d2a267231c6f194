// Stand-in for the maker's framework (Enterprise.Common.Helpers): the name of a property named by an expression.
using System;
using System.Linq.Expressions;

namespace Enterprise.Common.Helpers
{
    public static class PropertyInfoExtractor<T>
    {
        public static string GetName<TProperty>(Expression<Func<T, TProperty>> property)
        {
            var body = property.Body is UnaryExpression ? ((UnaryExpression)property.Body).Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
