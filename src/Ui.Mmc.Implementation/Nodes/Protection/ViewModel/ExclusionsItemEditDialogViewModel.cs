/*
 * Base edit dialog for one antispam exclusion entry. The dialog edits the item's model directly
 * rather than a copy. It validates that the value is non-empty and unique, and the empty-value
 * message comes from each subclass.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using global::Configuration.SecurityForExchange.Antispam.Engine;

	using Enterprise.Common;
	using Enterprise.Common.Localizing;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;

	public abstract class ExclusionsItemEditDialogViewModel<TAntispamExclusionsItem> : ModelBasedViewModel<TAntispamExclusionsItem> where TAntispamExclusionsItem : class, IAntispamExclusionsItem
	{
		private readonly IUniqueValueValidator<TAntispamExclusionsItem> _uniqueValueValidator;

		protected ExclusionsItemEditDialogViewModel(TAntispamExclusionsItem item, IResourceProvider resourceProvider, IUniqueValueValidator<TAntispamExclusionsItem> uniqueValueValidator)
		{
			Model = item;
			ResourceProvider = resourceProvider;
			_uniqueValueValidator = uniqueValueValidator;

			// ValidateItemValue returns either an error text or ValidationSucceeded.
			AddValidatedProperty(() => ItemValue, ValidateItemValue);
		}

		#region Properties

		public string ItemValue
		{
			get
			{
				return Model.ItemValue;
			}

			set
			{
				// The write goes straight into the model, so edits change the list item
				// immediately.
				Model.ItemValue = value;
				OnThisPropertyChanged();
			}
		}

		public string Comment
		{
			get
			{
				return Model.Comment;
			}

			set
			{
				Model.Comment = value;
				OnThisPropertyChanged();
			}
		}

		protected IResourceProvider ResourceProvider { get; }

		protected abstract string RecordShouldNotBeEmptyText { get; }

		#endregion

		private string ValidateItemValue()
		{
			// The empty check runs first, so a blank value reports the subclass text and is never
			// checked for uniqueness.
			if (ItemValue.IsNullOrWhiteSpace())
			{
				return RecordShouldNotBeEmptyText;
			}

			if (!_uniqueValueValidator.IsValueUnique(Model))
			{
				return ResourceProvider.GetString_Common_ItemAlreadyExist();
			}

			return ValidationSucceeded;
		}
	}
}
