// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a choice among an enum's values, written through to a property of its source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Enterprise.Common.Localizing;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class EnumViewModel<TSource, TEnum> : ViewModelBase
    {
        private readonly PropertyInfo _property;
        private readonly ITwoWayEnumValueLocalizer<TEnum> _localizer;
        private readonly Func<TEnum, bool> _isAvailable;
        private TSource _source;

        public EnumViewModel(Expression<Func<TSource, TEnum>> property, ITwoWayEnumValueLocalizer<TEnum> localizer)
            : this(property, localizer, value => true)
        {
        }

        public EnumViewModel(Expression<Func<TSource, TEnum>> property, ITwoWayEnumValueLocalizer<TEnum> localizer, Func<TEnum, bool> isAvailable)
        {
            _property = (PropertyInfo)((MemberExpression)property.Body).Member;
            _localizer = localizer;
            _isAvailable = isAvailable;
        }

        public IDictionary<TEnum, string> Values
        {
            get { return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Where(_isAvailable).ToDictionary(value => value, _localizer.GetLocalizedString); }
        }

        public TEnum Value
        {
            get { return (TEnum)_property.GetValue(_source, null); }
            set { SetValue(value); }
        }

        public TEnum EnumerationValue
        {
            get { return Value; }
            set { Value = value; }
        }

        public void UpdatePropertySource(TSource source)
        {
            _source = source;
            OnPropertiesChanged();
        }

        public void SetValue(TEnum value)
        {
            if (!_isAvailable(value))
            {
                throw new ArgumentOutOfRangeException("value", value, "The value is not available.");
            }
            _property.SetValue(_source, value, null);
            OnPropertyChanged("Value");
        }
    }
}
