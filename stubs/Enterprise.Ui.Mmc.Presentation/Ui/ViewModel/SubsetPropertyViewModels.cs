// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): viewmodels of one property of a subset.
using System;
using System.Linq.Expressions;
using System.Reflection;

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
}
