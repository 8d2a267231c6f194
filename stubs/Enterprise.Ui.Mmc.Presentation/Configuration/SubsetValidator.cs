// Stand-in for the maker's framework (Enterprise.Configuration.Validation): validation of subset objects by the rules registered for their types.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Enterprise.Configuration.Validation
{
    public interface ISubsetValidator
    {
        ValidationResults Validate(object value);
    }

    public sealed class SubsetValidator : ISubsetValidator
    {
        private readonly List<KeyValuePair<Type, Func<object, KeyValuePair<string, string>>>> _rules = new List<KeyValuePair<Type, Func<object, KeyValuePair<string, string>>>>();

        public SubsetValidator Register<T>(string propertyName, Func<T, bool> isValid, string message)
        {
            _rules.Add(new KeyValuePair<Type, Func<object, KeyValuePair<string, string>>>(typeof(T),
                value => isValid((T)value) ? new KeyValuePair<string, string>(propertyName, null) : new KeyValuePair<string, string>(propertyName, message)));
            return this;
        }

        public ValidationResults Validate(object value)
        {
            var results = new ValidationResults();
            foreach (var rule in _rules.Where(rule => rule.Key.IsInstanceOfType(value)))
            {
                var result = rule.Value(value);
                if (result.Value != null)
                {
                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(result.Value, value, result.Key));
                }
            }
            return results;
        }
    }
}
