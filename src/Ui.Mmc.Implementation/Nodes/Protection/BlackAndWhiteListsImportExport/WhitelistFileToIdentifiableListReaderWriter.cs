/*
 * Adapts the shared file-to-list reader/writer to antispam whitelists. It hands the base its
 * dependencies and the "wlist" string. InitializeItem makes any item passed to it a recipient-type
 * entry with IsSender set.
 */
using Configuration.SecurityForExchange.Antispam.Engine;
using Common.Configuration.BigListStorage;
using Enterprise.Common.XmlSerialization;
using Enterprise.Common;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
    public class WhitelistFileToIdentifiableListReaderWriter : FileToIdentifiableListReaderWriterBase<IAntispamWhitelistSettings2, IAntispamWhitelistItem>
    {
        public WhitelistFileToIdentifiableListReaderWriter(IXmlSerializerProvider xmlSerializerProvider, ICurrentTimeProvider currentTimeProvider, IObjectCreator objectCreator, string actingUserDisplayName, ISubsetTypeManager subsetTypeManager, IConfigurationManager configurationManager)
            : base(xmlSerializerProvider, subsetTypeManager, configurationManager, currentTimeProvider, objectCreator, actingUserDisplayName, "wlist")
        {
            
        }

        protected override void InitializeItem(IAntispamWhitelistItem item)
        {
            // Both assignments run unconditionally, so whatever ItemType the item held before is
            // replaced.
            item.ItemType = AntispamWhitelistItemType.Recipient;
            // IsSender is forced to true here as well, so an initialized whitelist item never
            // keeps a false IsSender value.
            item.IsSender = true;
        }
    }
}
