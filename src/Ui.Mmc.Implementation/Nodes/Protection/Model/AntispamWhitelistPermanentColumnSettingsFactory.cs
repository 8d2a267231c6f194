/*
 * Builds the fixed list of grid columns for the whitelist view. Each column pairs an item property
 * name with its localized header.
 */
using System.Collections.Generic;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public class AntispamWhitelistPermanentColumnSettingsFactory
    {
        private readonly IResourceProvider _resourceProvider;
        
        public AntispamWhitelistPermanentColumnSettingsFactory(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public IEnumerable<PermanentColumnSettings> Create()
        {
            // There are seven columns: address type, value, sender-or-receiver, mass-mail-only,
            // modified time, modified-by and comment. That is the blacklist set plus the two
            // whitelist-only columns placed after value. The IsMassMailExclusionOnly column takes
            // its header from the ActionApplicationTitle resource, not from a name matching the
            // property. Only the formatted time column passes LastModifiedOnUtc in the fifth
            // position. Only address type adds the "AccessTypeDataTemplate" argument. Each call
            // returns a new array and fetches the headers again.
            return
                new[]
                    {
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.AddressType, _resourceProvider.GetString_AntispamExclusions_AddressType(), true, false, null, "AccessTypeDataTemplate"),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.ItemValue, _resourceProvider.GetString_AntispamExclusions_ItemValue(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.SenderOrReceiver, _resourceProvider.GetString_AntispamWhitelist_SenderOrReceiver(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.IsMassMailExclusionOnly, _resourceProvider.GetString_AntispamWhitelist_ActionApplicationTitle(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.LastModifiedOnUtcFormatted, _resourceProvider.GetString_AntispamExclusions_LastModifiedOnUtc(), true, false, PropertyNamesOf<IAntispamWhitelistItem>.LastModifiedOnUtc, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.LastModifiedBy, _resourceProvider.GetString_AntispamExclusions_LastModifiedBy(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamWhitelistItem>.Comment, _resourceProvider.GetString_AntispamExclusions_Comment(), true, false, null),
                    };
        }
    }
}
