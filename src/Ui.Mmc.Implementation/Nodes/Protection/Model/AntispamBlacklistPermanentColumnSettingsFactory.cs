/*
 * Builds the fixed list of grid columns for the blacklist view. Each column pairs an item property
 * name with its localized header text.
 */
using System.Collections.Generic;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public class AntispamBlacklistPermanentColumnSettingsFactory
    {
        private readonly IResourceProvider _resourceProvider;
        
        public AntispamBlacklistPermanentColumnSettingsFactory(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public IEnumerable<PermanentColumnSettings> Create()
        {
            // The five columns are address type, value, last-modified time, last-modified-by and
            // comment, in that order. Only the formatted time column passes LastModifiedOnUtc in
            // the fifth position, where the others pass null. Only the address type column adds a
            // sixth argument, the "AccessTypeDataTemplate" name. A new array is returned on each
            // call, and the header strings are fetched again each time.
            return
                new[]
                    {
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamBlacklistItem>.AddressType, _resourceProvider.GetString_AntispamExclusions_AddressType(), true, false, null, "AccessTypeDataTemplate"),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamBlacklistItem>.ItemValue, _resourceProvider.GetString_AntispamExclusions_ItemValue(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamBlacklistItem>.LastModifiedOnUtcFormatted, _resourceProvider.GetString_AntispamExclusions_LastModifiedOnUtc(), true, false, PropertyNamesOf<IAntispamBlacklistItem>.LastModifiedOnUtc, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamBlacklistItem>.LastModifiedBy, _resourceProvider.GetString_AntispamExclusions_LastModifiedBy(), true, false, null),
                        new PermanentColumnSettings(PropertyNamesOf<IAntispamBlacklistItem>.Comment, _resourceProvider.GetString_AntispamExclusions_Comment(), true, false, null),
                    };
        }
    }
}
