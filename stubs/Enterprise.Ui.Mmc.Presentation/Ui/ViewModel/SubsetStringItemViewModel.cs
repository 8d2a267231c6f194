// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel, Enterprise.Configuration.Validation): a string property of a subset shown for editing and checked by the subset's validation rules.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Enterprise.Configuration.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Enterprise.Configuration.Validation
{
    public interface ISubsetValidator
    {
        ValidationResults Validate(object value);
    }

    public sealed class SubsetValidator : ISubsetValidator
    {
        public ValidationResults Validate(object value)
        {
            var results = new ValidationResults();
            var subsetTypes = new[] { value.GetType() }.Concat(value.GetType().GetInterfaces());
            foreach (var property in subsetTypes.SelectMany(type => type.GetProperties()).Where(property => property.GetIndexParameters().Length == 0))
            {
                foreach (var rule in property.GetCustomAttributes<RegexValidatorAttribute>().Where(rule => !rule.IsValid(property.GetValue(value))))
                {
                    results.AddResult(new Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult(rule.MessageTemplate, property.Name));
                }
            }
            return results;
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public sealed class SubsetStringItemViewModel<T> : ViewModelBase where T : class
    {
        private readonly PropertyInfo _property;
        private readonly ISubsetValidator _validator;
        private T _source;

        public SubsetStringItemViewModel(Expression<Func<T, string>> property, ISubsetValidator validator)
        {
            _property = (PropertyInfo)((MemberExpression)property.Body).Member;
            _validator = validator;
        }

        public string Value
        {
            get { return _source == null ? null : (string)_property.GetValue(_source); }
            set
            {
                _property.SetValue(_source, value);
                InvokePropertyChanged(() => Value);
                InvokePropertyChanged(() => IsValid);
            }
        }

        public bool IsValid
        {
            get { return _source != null && _validator.Validate(_source).All(result => result.Key != _property.Name); }
        }

        public Enterprise.Configuration.Validation.ValidationResult ValidateValue()
        {
            var error = _source == null ? null : _validator.Validate(_source).FirstOrDefault(result => result.Key == _property.Name);
            return error == null ? Enterprise.Configuration.Validation.ValidationResult.Valid : new Enterprise.Configuration.Validation.ValidationResult(error.Message);
        }

        public void Revalidate()
        {
            OnPropertiesChanged();
        }

        public void UpdatePropertySource(T source)
        {
            _source = source;
            OnPropertiesChanged();
        }
    }
}
