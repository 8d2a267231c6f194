// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): a viewmodel field whose value can be kept aside and put back.
using System;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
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
