/*
 * Adapts the shared file-to-list reader/writer to antispam blacklists. The constructor passes its
 * dependencies and the "blist" string to the generic base typed on blacklist settings and items.
 * InitializeItem sets the type of any item passed to it to Recipient.
 */
using Configuration.SecurityForExchange.Antispam.Engine;
using Common.Configuration.BigListStorage;
using Enterprise.Common.XmlSerialization;
using Enterprise.Common;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
    public class BlacklistFileToIdentifiableListReaderWriter : FileToIdentifiableListReaderWriterBase<IAntispamBlacklistSettings2, IAntispamBlacklistItem>
    {
        /// <summary>
        /// The parameter order differs from the base constructor's, and the call reorders the
        /// arguments. Several of the parameters share no type, so a positional mistake there
        /// usually fails to compile rather than silently swapping them.
        /// </summary>
        public BlacklistFileToIdentifiableListReaderWriter(IXmlSerializerProvider xmlSerializerProvider, ICurrentTimeProvider currentTimeProvider, IObjectCreator objectCreator, string actingUserDisplayName, ISubsetTypeManager subsetTypeManager, IConfigurationManager configurationManager)
            : base(xmlSerializerProvider, subsetTypeManager, configurationManager, currentTimeProvider, objectCreator, actingUserDisplayName, "blist")
        {
            
        }

        protected override void InitializeItem(IAntispamBlacklistItem item)
        {
            // Any ItemType the item held before is overwritten, so every item initialized here
            // ends up a recipient entry.
            item.ItemType = AntispamBlacklistItemType.Recipient;
        }
    }
}
