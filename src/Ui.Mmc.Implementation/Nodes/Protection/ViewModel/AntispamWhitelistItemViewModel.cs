/*
 * Presents a whitelist entry to the UI, adding its address type, localized type text,
 * sender-or-receiver text and mass-mail flag. The property names match the PropertyNamesOf
 * constants.
 */
using System;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public class AntispamWhitelistItemViewModel : AntispamExclusionsItemViewModel<IAntispamWhitelistItem>
	{
		public AntispamWhitelistItemViewModel( IAntispamWhitelistItem model, IResourceProvider resourceProvider, IFormatProvider formatProvider, string activeDirectoryItemName )
			: base( model, resourceProvider, formatProvider )
		{
			ActiveDirectoryItemName = activeDirectoryItemName;
		}

		public string ActiveDirectoryItemName { get; }

		public override string ItemValue
		{
			// For types where IsAdType is true, the stored value is replaced by the directory
			// display name given at construction.
			get { return Model.ItemType.IsAdType() ? ActiveDirectoryItemName : Model.ItemValue; }
		}

		public AntispamWhitelistItemType AddressType
		{
			get { return Model.ItemType; }
		}

		public string AddressTypeDescription
		{
			get { return AttributeBasedEnumValueLocalizer<AntispamWhitelistItemType>.GetLocalizedValue( Model.ItemType, ResourceProvider ); }
		}

		public string SenderOrReceiver
		{
			// Chooses the localized "sender" or "receiver" string from Model.IsSender.
			get { return Model.IsSender ? ResourceProvider.GetString_AntispamWhitelist_Sender() : ResourceProvider.GetString_AntispamWhitelist_Receiver(); }
		}

		public bool IsMassMailExclusionOnly
		{
			get { return Model.IsMassMailExclusionOnly; }
		}
	}
}
