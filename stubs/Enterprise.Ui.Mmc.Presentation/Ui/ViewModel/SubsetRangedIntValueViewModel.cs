// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a number property of a subset shown for editing.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public sealed class SubsetRangedIntValueViewModel<T> : ViewModelBase where T : class
    {
        private readonly PropertyInfo _property;
        private T _source;

        public SubsetRangedIntValueViewModel(Expression<Func<T, int>> property)
        {
            _property = (PropertyInfo)((MemberExpression)property.Body).Member;
        }

        public int Value
        {
            get { return _source == null ? 0 : (int)_property.GetValue(_source); }
            set
            {
                _property.SetValue(_source, value);
                InvokePropertyChanged(() => Value);
            }
        }

        public void UpdatePropertySource(T source)
        {
            _source = source;
            OnPropertiesChanged();
        }
    }
}
