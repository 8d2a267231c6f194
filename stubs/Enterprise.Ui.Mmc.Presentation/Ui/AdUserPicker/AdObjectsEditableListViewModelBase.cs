// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker, .View): editable lists of addresses and directory objects, and the names of directory objects.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration.Persistence;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Ui.Mmc.Presentation.View
{
    [Flags]
    public enum EditableListButtons
    {
        Add = 1,
        Edit = 2,
        Remove = 4,
        EnableDisable = 8,
        MoveUp = 16,
        MoveDown = 32
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker
{
    public sealed class AsyncAdObjectResolver
    {
        private readonly IJobExecuter _jobExecuter;
        private readonly IDirectoryEntryFactory _directoryEntryFactory;
        private readonly ISynchronizationContext _synchronizationContext;
        private readonly Dictionary<Guid, string> _resolved = new Dictionary<Guid, string>();

        public AsyncAdObjectResolver(IJobExecuter jobExecuter, IDirectoryEntryFactory directoryEntryFactory, ISynchronizationContext synchronizationContext, IResourceProvider resourceProvider)
        {
            _jobExecuter = jobExecuter;
            _directoryEntryFactory = directoryEntryFactory;
            _synchronizationContext = synchronizationContext;
        }

        public event Action ResolvingFinished = delegate { };

        public string GetResolvingObjectValue(Guid objectGuid)
        {
            lock (_resolved)
            {
                string name;
                if (_resolved.TryGetValue(objectGuid, out name))
                {
                    return name;
                }
                _resolved[objectGuid] = objectGuid.ToString("B");
            }
            _jobExecuter.Add(() =>
            {
                string name;
                try
                {
                    name = _directoryEntryFactory.GetDisplayName(objectGuid);
                }
                catch (Exception exception)
                {
                    name = exception.Message;
                }
                lock (_resolved)
                {
                    _resolved[objectGuid] = name;
                }
                _synchronizationContext.Post(() => ResolvingFinished());
            });
            return objectGuid.ToString("B");
        }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel
{
    using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker;

    public sealed class AdObjectsEditableListViewModelArguments
    {
        public AdObjectsEditableListViewModelArguments(IJobExecuter jobExecuter, IDirectoryEntryFactory directoryEntryFactory, ISynchronizationContext synchronizationContext, IResourceProvider resourceProvider, ISubsetTypeManager subsetTypeManager)
        {
            JobExecuter = jobExecuter;
            DirectoryEntryFactory = directoryEntryFactory;
            SynchronizationContext = synchronizationContext;
            ResourceProvider = resourceProvider;
            SubsetTypeManager = subsetTypeManager;
        }

        public IJobExecuter JobExecuter { get; private set; }

        public IDirectoryEntryFactory DirectoryEntryFactory { get; private set; }

        public ISynchronizationContext SynchronizationContext { get; private set; }

        public IResourceProvider ResourceProvider { get; private set; }

        public ISubsetTypeManager SubsetTypeManager { get; private set; }
    }

    public abstract class AdObjectsEditableListViewModelBase<T> : EditableListViewModel<T>
    {
        private readonly IAdObjectPicker _adObjectPicker;
        private readonly CommandSkeleton _pickAdObjectCommand;

        protected AdObjectsEditableListViewModelBase(AdObjectsEditableListViewModelArguments parameters, Func<T, T, bool> equals, IXmlSerializerProvider xmlSerializerProvider, IAdObjectPicker adObjectPicker, bool allowDistributionGroups)
            : base(null, equals)
        {
            Parameters = parameters;
            _adObjectPicker = adObjectPicker;
            _pickAdObjectCommand = new CommandSkeleton(PickAdObjects, () => CanPickAdItems);
        }

        public ICommand PickAdObjectCommand
        {
            get { return _pickAdObjectCommand; }
        }

        protected AdObjectsEditableListViewModelArguments Parameters { get; private set; }

        protected virtual bool CanPickAdItems
        {
            get { return true; }
        }

        protected override T CreateItemModel()
        {
            return Parameters.SubsetTypeManager.CreateObject<T>();
        }

        protected abstract IEnumerable<T> CreateAdUsersFromPickedObjects(IEnumerable<ObjectSelection> selectedObjects);

        protected void RaisePickAdObjectCommandCanExecuteChanged()
        {
            _pickAdObjectCommand.RaiseCanExecuteChanged();
        }

        private void PickAdObjects()
        {
            foreach (var model in CreateAdUsersFromPickedObjects(_adObjectPicker.PickAdUsers()))
            {
                TryAdd(CreateItemViewModel(model));
            }
        }
    }
}
