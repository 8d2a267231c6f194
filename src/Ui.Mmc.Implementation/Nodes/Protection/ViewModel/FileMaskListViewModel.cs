/*
 * Edits a list of file masks. Each item is stored as its Item string, and duplicates are compared
 * with ordinal, case-insensitive matching. New model items come from the subset type manager.
 * Serialization and deserialization round-trip a mask through its Item text alone.
 */
using Enterprise.Common.Collections;
using Enterprise.Common;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets.Miscellaneous;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class FileMaskListViewModel : SubsetBasedEditableListViewModel<IFileMask>
    {
        private readonly ISubsetTypeManager _subsetTypeManager;
        
        public FileMaskListViewModel(SubsetEditableListViewModelParameters editableListViewModelParameters, ISubsetTypeManager subsetTypeManager)
            : base(
                editableListViewModelParameters,
                (x, y) => string.Equals(x.Item, y.Item, StringComparison.OrdinalIgnoreCase))
        {
            // Assigned before Init() runs, so the overrides below that use the manager have it if
            // Init calls them.
            _subsetTypeManager = subsetTypeManager;
            Init();
        }

        protected override IFileMask DeserializeModelItem(string source)
        {
            // Builds a fresh subset object and puts the raw text in it, the reverse of
            // SerializeModelItem.
            var filter = CreateItemModel();
            filter.Item = source;
            return filter;
        }

        protected override string SerializeModelItem(IFileMask modelItem)
        {
            return modelItem.Item;
        }

        protected override IFileMask CreateItemModel()
        {
            return _subsetTypeManager.CreateObject<IFileMask>();
        }

        protected override IAddableItemViewModel<IFileMask> CreateItemViewModel(ISubsetValidator validator)
        {
            // A null validator throws InvalidOperationException with "Validator not set" rather
            // than creating an unvalidated editor.
            return new SubsetStringViewModel<IFileMask>(Guard.GetNotNull(validator, () => new InvalidOperationException("Validator not set")), settings => settings.Item);
        }
    }
}
