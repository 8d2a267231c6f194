// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): one property of a subset shown by a control, its source set when the subset loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Validation;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public abstract class SubsetPropertyViewModel<TModel, TValue> : ViewModelBase
    {
        private readonly PropertyInfo _property;

        protected SubsetPropertyViewModel(Expression<Func<TModel, TValue>> property)
        {
            _property = (PropertyInfo)((MemberExpression)property.Body).Member;
        }

        protected object Source { get; private set; }

        protected TValue PropertyValue
        {
            get { return Source == null ? default(TValue) : (TValue)_property.GetValue(Source, null); }
            set
            {
                _property.SetValue(Source, value, null);
                OnPropertiesChanged();
            }
        }

        public void UpdatePropertySource(object source)
        {
            Source = source;
            OnPropertiesChanged();
        }
    }

    public sealed class SubsetRangedIntValueViewModel<T> : SubsetPropertyViewModel<T, int>
    {
        public SubsetRangedIntValueViewModel(Expression<Func<T, int>> property)
            : base(property)
        {
        }

        public int Value
        {
            get { return PropertyValue; }
            set { PropertyValue = value; }
        }
    }

    public sealed class SubsetStringItemViewModel<T> : SubsetPropertyViewModel<T, string>
    {
        private readonly ISubsetValidator _validator;

        public SubsetStringItemViewModel(Expression<Func<T, string>> property, ISubsetValidator validator)
            : base(property)
        {
            _validator = validator;
            AddValidatedProperty(() => Value, ValidateValue);
        }

        public string Value
        {
            get { return PropertyValue ?? string.Empty; }
            set { PropertyValue = value; }
        }

        public string ValidateValue()
        {
            return Source == null ? ValidationSucceeded : _validator.Validate(Source).Select(result => result.Message).FirstOrDefault();
        }

        public void Revalidate()
        {
            OnPropertyChanged("Value");
        }
    }

    public sealed class EnumViewModel<TModel, TEnum> : SubsetPropertyViewModel<TModel, TEnum>
    {
        private readonly Func<TEnum, string> _localize;

        public EnumViewModel(Expression<Func<TModel, TEnum>> property, AttributeBasedEnumValueLocalizer<TEnum> localizer)
            : this(property, localizer.GetLocalizedString)
        {
        }

        public EnumViewModel(Expression<Func<TModel, TEnum>> property, DictionaryBasedEnumValueLocalizer<TEnum> localizer)
            : this(property, localizer.GetLocalizedString)
        {
        }

        private EnumViewModel(Expression<Func<TModel, TEnum>> property, Func<TEnum, string> localize)
            : base(property)
        {
            _localize = localize;
        }

        public TEnum EnumerationValue
        {
            get { return PropertyValue; }
            set { PropertyValue = value; }
        }

        public IEnumerable<KeyValuePair<TEnum, string>> Values
        {
            get { return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Select(value => new KeyValuePair<TEnum, string>(value, _localize(value))); }
        }
    }

    public sealed class RollbackingViewModelField<T>
    {
        private readonly Func<T> _get;
        private readonly Action<T> _set;
        private readonly ViewModelBase _owner;
        private readonly string _propertyName;
        private bool _saved;
        private T _savedValue;

        public RollbackingViewModelField(Func<T> get, Action<T> set, ViewModelBase owner, string propertyName)
        {
            _get = get;
            _set = set;
            _owner = owner;
            _propertyName = propertyName;
        }

        public T Value
        {
            get { return _get(); }
            set
            {
                _set(value);
                _owner.RaisePropertyChanged(_propertyName);
            }
        }

        public void SaveValue()
        {
            _savedValue = _get();
            _saved = true;
        }

        public void RollbackValue()
        {
            if (_saved)
            {
                _saved = false;
                Value = _savedValue;
            }
        }
    }
}
