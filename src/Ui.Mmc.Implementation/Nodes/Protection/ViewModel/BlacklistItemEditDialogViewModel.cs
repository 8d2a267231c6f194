/*
 * Edits one blacklist entry, which is either an e-mail address or an IP value. It adds IP-format
 * validation on top of the base dialog's non-empty and uniqueness checks. Switching between the
 * two type flags resets the entered value.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System.Text.RegularExpressions;

	using BusinessRules.Antispam.PreprocessFilters.SenderIpFilter;

	using global::Configuration.SecurityForExchange.Antispam.Engine;

	using Enterprise.Common.Localizing;

	using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;

	public sealed class BlacklistItemEditDialogViewModel : ExclusionsItemEditDialogViewModel<IAntispamBlacklistItem>
	{
		public BlacklistItemEditDialogViewModel(IAntispamBlacklistItem item, IResourceProvider resourceProvider, IUniqueValueValidator<IAntispamBlacklistItem> uniqueValueValidator)
			: base(item, resourceProvider, uniqueValueValidator)
		{			
			var subnetMaskParser = new SubnetMaskParser();

			AddValidatedProperty(() => UseIPType, () => !UseIPType || (Regex.IsMatch(ItemValue, @"^(([01]?\d{1,2}|2[0-4]\d|25[0-5])\.){3}([01]?\d{1,2}|2[0-4]\d|25[0-5])(/([12]?\d|3[0-2]))?$|^$")) && subnetMaskParser.TryParse(ItemValue, out _), ResourceProvider.GetString_Antispam_NotAValidIp());
		}

		#region Properties

		public bool UseEmailType
		{
			get
			{
				return Model.ItemType == AntispamBlacklistItemType.Email;
			}

			set
			{
				if (UseEmailType == value)
				{
					return;
				}

				// Changing the type clears ItemValue, so a value typed for one kind is not kept
				// under the other. The notification after it lets the paired flag refresh as well.
				Model.ItemType = AntispamBlacklistItemType.Email;
				ItemValue = string.Empty;
				OnPropertiesChanged();
			}
		}

		public bool UseIPType
		{
			get
			{
				return Model.ItemType == AntispamBlacklistItemType.Ip;
			}

			set
			{
				if (UseIPType == value)
				{
					return;
				}

				Model.ItemType = AntispamBlacklistItemType.Ip;
				ItemValue = string.Empty;
				OnPropertiesChanged();
			}
		}

		protected override string RecordShouldNotBeEmptyText => ResourceProvider.GetString_AntispamBlacklist_RecordItemShouldNotBeEmpty();

		#endregion
	}
}
