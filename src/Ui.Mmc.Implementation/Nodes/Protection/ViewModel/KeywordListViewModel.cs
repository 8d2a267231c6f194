/*
 * Edits the attachment-filtering keyword list. Each keyword is stored as its bare Item string when
 * serialized, and deserializing wraps the string in a new model object from the subset type
 * manager. Duplicates are judged case-insensitively.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;

	using global::Configuration.SecurityForExchange.AttachmentFiltering;

	using Enterprise.Common;
	using Enterprise.Configuration;
	using Enterprise.Configuration.Persistence;
	using Enterprise.Configuration.Validation;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	public class KeywordListViewModel : SubsetBasedEditableListViewModel<IAttachmentFilteringKeyword>
	{
		private readonly ISubsetTypeManager _subsetTypeManager;

		public KeywordListViewModel(SubsetEditableListViewModelParameters editableListViewModelParameters, ISubsetTypeManager subsetTypeManager)
			: base(editableListViewModelParameters, (x, y) => string.Equals(x.Item, y.Item, StringComparison.OrdinalIgnoreCase))
		{
			_subsetTypeManager = subsetTypeManager;

			// Init runs only after _subsetTypeManager is assigned, which CreateItemModel relies
			// on.
			Init();
		}

		protected override IAttachmentFilteringKeyword DeserializeModelItem(string source)
		{
			var result = CreateItemModel();

			result.Item = source;

			return result;
		}

		protected override string SerializeModelItem(IAttachmentFilteringKeyword modelItem)
		{
			return modelItem.Item;
		}

		protected override IAttachmentFilteringKeyword CreateItemModel()
		{
			return _subsetTypeManager.CreateObject<IAttachmentFilteringKeyword>();
		}

		protected override IAddableItemViewModel<IAttachmentFilteringKeyword> CreateItemViewModel(ISubsetValidator validator)
		{
			// A missing validator throws InvalidOperationException instead of building an
			// unvalidated row.
			return new SubsetStringViewModel<IAttachmentFilteringKeyword>(validator.GetNotNull(() => new InvalidOperationException("Validator not set")), settings => settings.Item);
		}
	}
}
