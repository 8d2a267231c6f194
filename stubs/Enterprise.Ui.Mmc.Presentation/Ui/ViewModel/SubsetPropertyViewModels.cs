// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): viewmodels of one property of a subset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Validation;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public interface ISubsetPropertyBasedModel<in T>
    {
        void UpdatePropertySource(T subset);
    }

    public interface IRawValueHolder
    {
        string RawValue { get; set; }
    }

    public abstract class SubsetPropertyViewModel<TSubset, TValue> : ViewModelBase, ISubsetPropertyBasedModel<TSubset>
    {
        private readonly PropertyInfo _property;

        protected SubsetPropertyViewModel(Expression<Func<TSubset, TValue>> property)
        {
            _property = (PropertyInfo)((MemberExpression)property.Body).Member;
        }

        protected TSubset Subset { get; private set; }

        protected string PropertyName
        {
            get { return _property.Name; }
        }

        public TValue Value
        {
            get { return Subset == null ? default(TValue) : (TValue)_property.GetValue(Subset, null); }
            set
            {
                _property.SetValue(Subset, value, null);
                OnPropertiesChanged();
            }
        }

        public void UpdatePropertySource(TSubset subset)
        {
            Subset = subset;
            OnPropertiesChanged();
        }
    }

    public class SubsetRangedIntValueViewModel<TSubset> : SubsetPropertyViewModel<TSubset, int>
    {
        public SubsetRangedIntValueViewModel(Expression<Func<TSubset, int>> property)
            : base(property)
        {
        }
    }

    public class SubsetStringItemViewModel<TSubset> : SubsetPropertyViewModel<TSubset, string>
    {
        private readonly ISubsetValidator _validator;

        public SubsetStringItemViewModel(Expression<Func<TSubset, string>> property, ISubsetValidator validator)
            : base(property)
        {
            _validator = validator;
        }

        public ValidationResult ValidateValue()
        {
            return _validator.ValidateProperty(Subset, PropertyName);
        }

        public void Revalidate()
        {
            OnPropertiesChanged();
        }
    }

    public class EnumViewModel<TSubset, TEnum> : SubsetPropertyViewModel<TSubset, TEnum>
    {
        private readonly ITwoWayEnumValueLocalizer<TEnum> _localizer;

        public EnumViewModel(Expression<Func<TSubset, TEnum>> property, ITwoWayEnumValueLocalizer<TEnum> localizer)
            : base(property)
        {
            _localizer = localizer;
        }

        public TEnum EnumerationValue
        {
            get { return Value; }
            set { Value = value; }
        }

        public IEnumerable<KeyValuePair<TEnum, string>> Values
        {
            get { return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Select(value => new KeyValuePair<TEnum, string>(value, _localizer.GetLocalizedString(value))).ToList(); }
        }
    }
}
