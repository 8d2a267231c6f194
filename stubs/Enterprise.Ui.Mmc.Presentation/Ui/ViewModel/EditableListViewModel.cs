// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): editable lists of subset items (add, remove, duplicates refused).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Enterprise.Common.Collections;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public interface IAddableItemViewModel<T>
    {
        T Model { get; set; }

        bool CanBeAdded { get; }

        bool TryCommitAdding();
    }

    public abstract class ItemViewModel<T> : ViewModelBase, IAddableItemViewModel<T>
    {
        private T _model;

        public event Action ItemDataChanged = delegate { };

        public T Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnModelChanged();
            }
        }

        public virtual bool CanBeAdded
        {
            get { return true; }
        }

        public virtual bool TryCommitAdding()
        {
            return true;
        }

        public virtual void Revalidate()
        {
            OnPropertiesChanged();
        }

        protected virtual void OnModelChanged()
        {
            OnPropertiesChanged();
        }

        protected void RegisterChildViewModelThatChangeItemData(INotifyPropertyChanged child)
        {
            child.PropertyChanged += (sender, args) => ItemDataChanged();
        }

        protected void RegisterChildViewModelThatChangeItemData(INotifyPropertyChanged[] children)
        {
            Array.ForEach(children, RegisterChildViewModelThatChangeItemData);
        }
    }

    public class EditableListViewModelParameters
    {
        public EditableListViewModelParameters(ISubsetValidator validator)
        {
            Validator = validator;
        }

        public ISubsetValidator Validator { get; private set; }
    }

    public sealed class SubsetEditableListViewModelParameters : EditableListViewModelParameters
    {
        public SubsetEditableListViewModelParameters(ISubsetValidator validator)
            : base(validator)
        {
        }
    }

    public abstract class EditableListViewModel<T> : ViewModelBase
    {
        private readonly Func<T, T, bool> _equals;
        private readonly ISubsetValidator _validator;
        private IEntityListSettings<T> _model;

        protected EditableListViewModel(ISubsetValidator validator, Func<T, T, bool> equals)
        {
            _validator = validator;
            _equals = equals;
            Items = new ObservableCollection<IAddableItemViewModel<T>>();
            Items.CollectionChanged += (sender, args) =>
            {
                if (_model != null)
                {
                    _model.List.ReplaceContentWithRange(Items.Select(item => item.Model));
                }
            };
            AddCommand = new CommandSkeleton(() => AddAddingItem());
            RemoveCommand = new CommandSkeleton(parameter => Remove((IAddableItemViewModel<T>)parameter), parameter => parameter is IAddableItemViewModel<T>);
        }

        public ObservableCollection<IAddableItemViewModel<T>> Items { get; private set; }

        public IAddableItemViewModel<T> AddingItem { get; private set; }

        public ICommand AddCommand { get; private set; }

        public ICommand RemoveCommand { get; private set; }

        public IEntityListSettings<T> Model
        {
            get { return _model; }
            set
            {
                _model = null;
                Items.Clear();
                foreach (var item in value.List)
                {
                    Items.Add(CreateItemViewModel(item));
                }
                _model = value;
                OnPropertiesChanged();
            }
        }

        public void Init()
        {
            AddingItem = CreateItemViewModel(CreateItemModel());
            OnPropertiesChanged();
        }

        private bool AddAddingItem()
        {
            var item = AddingItem;
            var validated = item as ViewModelBase;
            if (!item.CanBeAdded || validated != null && !validated.IsValidationSucceeded || _validator != null && !_validator.Validate(item.Model).IsValid || !item.TryCommitAdding() || !TryAdd(item))
            {
                return false;
            }
            Init();
            return true;
        }

        protected bool TryAdd(IAddableItemViewModel<T> item)
        {
            if (Items.Any(existing => _equals(existing.Model, item.Model)))
            {
                return false;
            }
            Items.Add(item);
            return true;
        }

        protected IAddableItemViewModel<T> CreateItemViewModel(T model)
        {
            var item = CreateItemViewModel(_validator);
            item.Model = model;
            return item;
        }

        protected abstract T CreateItemModel();

        protected abstract IAddableItemViewModel<T> CreateItemViewModel(ISubsetValidator validator);

        private void Remove(IAddableItemViewModel<T> item)
        {
            Items.Remove(item);
        }
    }

    public abstract class SubsetBasedEditableListViewModel<T> : EditableListViewModel<T>
    {
        protected SubsetBasedEditableListViewModel(SubsetEditableListViewModelParameters parameters, Func<T, T, bool> equals)
            : base(parameters.Validator, equals)
        {
        }

        protected abstract T DeserializeModelItem(string source);

        protected abstract string SerializeModelItem(T modelItem);
    }

    public sealed class StringItem
    {
        public StringItem(string item)
        {
            Item = item;
        }

        public string Item { get; set; }
    }

    public sealed class ListToEntityListSettingsAdapter<T> : IEntityListSettings<T>
    {
        public ListToEntityListSettingsAdapter(IList<T> list)
        {
            List = list;
        }

        public IList<T> List { get; private set; }

        public bool Enabled { get; set; }
    }

    public sealed class EditableItemsViewModel : EditableListViewModel<StringItem>
    {
        public EditableItemsViewModel(EditableListViewModelParameters parameters)
            : base(parameters.Validator, (first, second) => string.Equals(first.Item, second.Item, StringComparison.OrdinalIgnoreCase))
        {
        }

        protected override StringItem CreateItemModel()
        {
            return new StringItem(string.Empty);
        }

        protected override IAddableItemViewModel<StringItem> CreateItemViewModel(ISubsetValidator validator)
        {
            return new StringItemViewModel(validator);
        }

        private sealed class StringItemViewModel : ItemViewModel<StringItem>
        {
            private readonly ISubsetValidator _validator;

            public StringItemViewModel(ISubsetValidator validator)
            {
                _validator = validator;
                AddValidatedProperty(() => Value, () =>
                {
                    var error = _validator.Validate(Model).FirstOrDefault();
                    return error == null ? ValidationResult.Valid : new ValidationResult(error.Message);
                });
            }

            public string Value
            {
                get { return Model.Item; }
                set
                {
                    Model.Item = value;
                    OnPropertiesChanged();
                }
            }

            public override bool CanBeAdded
            {
                get { return !string.IsNullOrWhiteSpace(Value); }
            }
        }
    }
}
