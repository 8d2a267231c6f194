/*
 * Specializes the generic antispam exclusions list for blacklist entries by supplying, through
 * overrides, the pieces the base class asks for: export file extension, edit dialog title, the
 * default for new entries, the change qualifier, the equality comparer and factories for item and
 * edit dialog view models. The constructor arguments are kept so that these overrides can use the
 * same resource and format providers.
 */
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.Localizing;
using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;
using Ui.Mmc.Implementation.Nodes.Protection.Model;

using System.Diagnostics.CodeAnalysis;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		Justification = "It is not as simple as we want, but we don't want to split it into multiple files" )]
	[SuppressMessage( "Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance",
		Justification = "It is not as simple as we want, but we don't want to split it into multiple files" )]
	public class AntispamBlacklistViewModel
		: AntispamExclusionsViewModel<IAntispamBlacklistItem, AntispamBlacklistItemViewModel, BlacklistItemEditDialogViewModel, IAntispamBlacklistSettings2>
	{
		readonly AntispamExclusionsViewModelArguments<IAntispamBlacklistItem, BlacklistItemEditDialogViewModel> _arguments;

		public AntispamBlacklistViewModel( AntispamExclusionsViewModelArguments<IAntispamBlacklistItem, BlacklistItemEditDialogViewModel> arguments )
			: base( arguments )
		{
			// Stored so the overrides below can reach ResourceProvider and FormatProvider.
			_arguments = arguments;
		}

		protected override string GetExportFileExtension()
		{
			// Returned without a leading dot.
			return "blist";
		}

		protected override string GetEditDialogTitle()
		{
			return ResourcesStringsResourceProviderHelper.GetString_AntispamBlacklist_RecordFormTitle( _arguments.ResourceProvider );
		}

		protected override void InitializeListItem( IAntispamBlacklistItem item )
		{
			// Each new entry starts with the Email address type.
			item.ItemType = AntispamBlacklistItemType.Email;
		}

		protected override IModelCriticalChangesQualifier<IAntispamBlacklistItem> CreateAntispamExclusionsItemCriticalChangesQualifier( IAntispamBlacklistItem model )
		{
			return new AntispamBlacklistItemCriticalChangesQualifier( model );
		}

		protected override System.Collections.Generic.IEqualityComparer<IAntispamBlacklistItem> CreateEqualityComparer()
		{
			// The generic exclusion comparer, reused with the blacklist item type.
			return new AntispamExclusionEqualityComparer<IAntispamBlacklistItem>();
		}

		protected override AntispamBlacklistItemViewModel CreateItemViewModel( IAntispamBlacklistItem item )
		{
			return new AntispamBlacklistItemViewModel( item, _arguments.ResourceProvider, _arguments.FormatProvider );
		}

		protected override BlacklistItemEditDialogViewModel CreateSettingsViewModel( AntispamBlacklistItemViewModel itemViewModel )
		{
			// The dialog works on the same model object that the row wraps, and receives a
			// uniqueness validator built by the base class for that model.
			return new BlacklistItemEditDialogViewModel( itemViewModel.Model, _arguments.ResourceProvider, GetExclusionsUniqueValueValidator( itemViewModel.Model ) );
		}
	}
}
