// Stand-in for the Enterprise Library validation block (Microsoft.Practices.EnterpriseLibrary.Validation): validation results and the attribute validators of subset properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public sealed class ValidationResult
    {
        /// <summary>
        /// Only message and key are kept in this stub, while the library's result also carries
        /// target, tag and validator.
        /// </summary>
        public ValidationResult(string message, string key)
        {
            Message = message;
            Key = key;
        }

        public string Message { get; private set; }

        public string Key { get; private set; }
    }

    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return _results.Count == 0; }
        }

        public void AddResult(ValidationResult result)
        {
            _results.Add(result);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return _results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class RegexValidatorAttribute : Attribute
    {
        private readonly Regex _pattern;

        public RegexValidatorAttribute(string pattern)
        {
            _pattern = new Regex(pattern);
        }

        public string MessageTemplate { get; set; }

        public bool IsValid(object value)
        {
            return _pattern.IsMatch(value as string ?? string.Empty);
        }
    }
}
