/*
 * Supplies the whitelist-specific pieces of the generic antispam exclusions list. These cover
 * wrapping each entry in an item view model, building its edit dialog, deciding which changes are
 * critical, comparing entries, and naming the export file extension. The base class calls these
 * overrides, and this class adds one extra command for receiver entries. New entries default to
 * the group/user type with the sender flag set.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System.Collections.Generic;
	using System.Windows.Input;

	using global::Configuration.SecurityForExchange.Antispam.Engine;

	using Enterprise.Common.ActiveDirectory;
	using Enterprise.Common.Localizing;
	using Enterprise.Ui.Mmc.Presentation.Commands;

	using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
	using Ui.Mmc.Implementation.Nodes.Protection.Model;

	public sealed class AntispamWhitelistViewModel : AntispamExclusionsViewModel<IAntispamWhitelistItem, AntispamWhitelistItemViewModel, WhitelistItemEditDialogViewModel, IAntispamWhitelistSettings2>
	{
		private readonly AntispamWhitelistViewModelArguments _arguments;

		public AntispamWhitelistViewModel(AntispamWhitelistViewModelArguments arguments)
			: base(arguments)
		{
			_arguments = arguments;
			// Receiver entries reuse the base add path. The callback passed to AddExclusionsItem
			// clears IsSender on the new item.
			AddReceiverCommand = new CommandSkeleton(AddWhitelistReceiverItem);
		}

		#region Properties

		public ICommand AddReceiverCommand { get; }

		#endregion

		protected override AntispamWhitelistItemViewModel CreateItemViewModel(IAntispamWhitelistItem item)
		{
			// Only directory-backed item types trigger a synchronous directory lookup for a
			// display name, which may be error text. Other types get an empty name and no
			// directory call.
			return CreateItemViewModel(item, item.ItemType.IsAdType() ? _arguments.DirectoryEntryFactory.GetDisplayNameWithDomainOrErrorMessage(item.ItemValue, _arguments.ResourceProvider) : string.Empty);
		}

		protected override WhitelistItemEditDialogViewModel CreateSettingsViewModel(AntispamWhitelistItemViewModel itemViewModel)
		{
			// The uniqueness validator is built from this item's model, so the dialog can reject a
			// value already present in the list.
			return new WhitelistItemEditDialogViewModel(itemViewModel.Model, _arguments.AdPicker, _arguments.ResourceProvider, itemViewModel.ActiveDirectoryItemName, _arguments.TrackableAsyncOperationPerformer, _arguments.DirectoryEntryFactory, _arguments.UiJobExecuter, GetExclusionsUniqueValueValidator(itemViewModel.Model));
		}

		protected override IModelCriticalChangesQualifier<IAntispamWhitelistItem> CreateAntispamExclusionsItemCriticalChangesQualifier(IAntispamWhitelistItem model)
		{
			return new AntispamWhitelistItemCriticalChangesQualifier(model);
		}

		protected override string GetExportFileExtension()
		{
			// The extension is returned without a leading dot.
			return "wlist";
		}

		protected override string GetEditDialogTitle()
		{
			return _arguments.ResourceProvider.GetString_AntispamWhitelist_RecordFormTitle();
		}

		protected override IEqualityComparer<IAntispamWhitelistItem> CreateEqualityComparer()
		{
			return new AntispamExclusionEqualityComparer<IAntispamWhitelistItem>();
		}

		protected override void InitializeListItem(IAntispamWhitelistItem item)
		{
			// These are the defaults for a newly added row. The receiver command's callback then
			// overrides IsSender.
			item.ItemType = AntispamWhitelistItemType.GroupUser;
			item.IsSender = true;
		}

		private AntispamWhitelistItemViewModel CreateItemViewModel(IAntispamWhitelistItem item, string adName)
		{
			return new AntispamWhitelistItemViewModel(item, _arguments.ResourceProvider, _arguments.FormatProvider, adName);
		}

		private void AddWhitelistReceiverItem()
		{
			AddExclusionsItem(x => x.IsSender = false);
		}
	}
}
