// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): editable lists of subset items with an adding row.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public interface IAddableItemViewModel<T> : INotifyPropertyChanged
    {
        T Model { get; set; }

        bool CanBeAdded { get; }

        bool TryCommitAdding();

        void Revalidate();
    }

    public abstract class ItemViewModel<T> : ViewModelBase, IAddableItemViewModel<T> where T : class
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
            get { return Model != null; }
        }

        public virtual bool TryCommitAdding()
        {
            return true;
        }

        public virtual void Revalidate()
        {
        }

        protected virtual void OnModelChanged()
        {
            OnPropertiesChanged();
        }

        protected void RegisterChildViewModelThatChangeItemData(params INotifyPropertyChanged[] children)
        {
            foreach (var child in children)
            {
                child.PropertyChanged += (sender, args) => ItemDataChanged();
            }
        }
    }

    public class EditableListViewModelParameters
    {
        public EditableListViewModelParameters(IResourceProvider resourceProvider)
        {
            ResourceProvider = resourceProvider;
        }

        public IResourceProvider ResourceProvider { get; private set; }
    }

    public class SubsetEditableListViewModelParameters : EditableListViewModelParameters
    {
        public SubsetEditableListViewModelParameters(IResourceProvider resourceProvider, ISubsetValidator validator)
            : base(resourceProvider)
        {
            Validator = validator;
        }

        public ISubsetValidator Validator { get; private set; }
    }

    public abstract class EditableListViewModel<T> : ViewModelBase where T : class
    {
        private readonly Func<T, T, bool> _sameItem;
        private readonly ISubsetValidator _validator;
        private IEntityListSettings<T> _model;
        private IAddableItemViewModel<T> _addingItem;

        protected EditableListViewModel(EditableListViewModelParameters parameters, Func<T, T, bool> sameItem)
        {
            Parameters = parameters;
            _sameItem = sameItem;
            var subsetParameters = parameters as SubsetEditableListViewModelParameters;
            _validator = subsetParameters == null ? null : subsetParameters.Validator;
            Items = new ObservableCollection<IAddableItemViewModel<T>>();
            AddCommand = new CommandSkeleton(() => Add(AddingItem), () => AddingItem != null && AddingItem.CanBeAdded);
            RemoveCommand = new CommandSkeleton(item => Remove((IAddableItemViewModel<T>)item), item => item is IAddableItemViewModel<T>);
        }

        public ObservableCollection<IAddableItemViewModel<T>> Items { get; private set; }

        public ICommand AddCommand { get; private set; }

        public ICommand RemoveCommand { get; private set; }

        public string AddingError { get; private set; }

        public IAddableItemViewModel<T> AddingItem
        {
            get { return _addingItem; }
            private set
            {
                _addingItem = value;
                OnPropertyChanged("AddingItem");
            }
        }

        public IEntityListSettings<T> Model
        {
            get { return _model; }
            set
            {
                _model = value;
                Items.Clear();
                if (value != null)
                {
                    foreach (var item in value.List)
                    {
                        var itemViewModel = CreateItemViewModel(_validator);
                        itemViewModel.Model = item;
                        Items.Add(itemViewModel);
                    }
                }
                OnPropertiesChanged();
            }
        }

        public bool IsEnabled
        {
            get { return Model != null && Model.Enabled; }
            set
            {
                Model.Enabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        protected EditableListViewModelParameters Parameters { get; private set; }

        public void Init()
        {
            var addingItem = CreateItemViewModel(_validator);
            addingItem.Model = CreateItemModel();
            AddingItem = addingItem;
        }

        protected abstract IAddableItemViewModel<T> CreateItemViewModel(ISubsetValidator validator);

        protected abstract T CreateItemModel();

        protected bool TryAdd(T item)
        {
            var error = _validator == null ? null : _validator.Validate(item).Select(result => result.Message).FirstOrDefault();
            if (error == null && Model.List.Any(existing => _sameItem(existing, item)))
            {
                error = "Item already exists";
            }
            AddingError = error;
            OnPropertyChanged("AddingError");
            if (error != null)
            {
                return false;
            }
            Model.List.Add(item);
            var itemViewModel = CreateItemViewModel(_validator);
            itemViewModel.Model = item;
            Items.Add(itemViewModel);
            return true;
        }

        private void Add(IAddableItemViewModel<T> addingItem)
        {
            addingItem.Revalidate();
            if (addingItem.CanBeAdded && addingItem.TryCommitAdding() && TryAdd(addingItem.Model))
            {
                Init();
            }
        }

        private void Remove(IAddableItemViewModel<T> item)
        {
            Model.List.Remove(item.Model);
            Items.Remove(item);
        }
    }

    public abstract class SubsetBasedEditableListViewModel<T> : EditableListViewModel<T> where T : class
    {
        private static readonly char[] LineSeparators = { '\r', '\n' };

        protected SubsetBasedEditableListViewModel(SubsetEditableListViewModelParameters parameters, Func<T, T, bool> sameItem)
            : base(parameters, sameItem)
        {
            PasteCommand = new CommandSkeleton(text => Paste((string)text));
        }

        public ICommand PasteCommand { get; private set; }

        public string ItemsText
        {
            get { return string.Join(Environment.NewLine, Items.Select(item => SerializeModelItem(item.Model))); }
        }

        protected abstract T DeserializeModelItem(string source);

        protected abstract string SerializeModelItem(T modelItem);

        private void Paste(string text)
        {
            foreach (var line in text.Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries).Where(line => line.Trim().Length > 0))
            {
                T item;
                try
                {
                    item = DeserializeModelItem(line);
                }
                catch (FormatException)
                {
                    continue;
                }
                TryAdd(item);
            }
        }
    }
}
