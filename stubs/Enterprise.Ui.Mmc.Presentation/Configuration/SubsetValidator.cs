// Stand-in for the maker's framework (Enterprise.Configuration.Validation): validation of subset objects by the rules registered for their types; string values must be set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
        private readonly string _valueMustBeSetText;

        public SubsetValidator()
        {
        }

        public SubsetValidator(string valueMustBeSetText)
        {
            _valueMustBeSetText = valueMustBeSetText;
        }

        public SubsetValidator Register<T>(string propertyName, Func<T, bool> isValid, string message)
        {
            _rules.Add(new KeyValuePair<Type, Func<object, KeyValuePair<string, string>>>(typeof(T),
                value => new KeyValuePair<string, string>(propertyName, isValid((T)value) ? null : message)));
            return this;
        }

        public ValidationResults Validate(object value)
        {
            var results = new ValidationResults();
            if (value == null)
            {
                return results;
            }
            if (_valueMustBeSetText != null)
            {
                var subset = value as ISubsetObject;
                var properties = subset != null ? SubsetTypes.GetSubsetProperties(subset.SubsetType) : value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (var property in properties.Where(property => property.PropertyType == typeof(string) && property.CanRead && property.GetIndexParameters().Length == 0))
                {
                    if (string.IsNullOrWhiteSpace((string)property.GetValue(value, null)))
                    {
                        results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(_valueMustBeSetText, value, property.Name));
                    }
                }
            }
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

    public static class SubsetValidatorExtensions
    {
        public static ValidationResult ValidateProperty(this ISubsetValidator validator, object owner, string propertyName)
        {
            var error = validator.Validate(owner).FirstOrDefault(result => result.Key == propertyName);
            return error == null ? ValidationResult.Valid : new ValidationResult(error.Message);
        }
    }
}
