/*
 * Wraps one blacklist entry for display. It exposes the entry's address type both as the raw enum
 * value and as localized text, resolved through the resource provider the base class holds.
 */
using System;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public class AntispamBlacklistItemViewModel : AntispamExclusionsItemViewModel<IAntispamBlacklistItem>
	{
		public AntispamBlacklistItemViewModel( IAntispamBlacklistItem model, IResourceProvider resourceProvider, IFormatProvider formatProvider )
			: base( model, resourceProvider, formatProvider )
		{
		}

		public AntispamBlacklistItemType AddressType
		{
			get { return Model.ItemType; }
		}

		public string AddressTypeDescription
		{
			// Recomputed on every read with no caching, so the text follows later changes to
			// Model.ItemType.
			get { return AttributeBasedEnumValueLocalizer<AntispamBlacklistItemType>.GetLocalizedValue( Model.ItemType, ResourceProvider ); }
		}
	}
}
