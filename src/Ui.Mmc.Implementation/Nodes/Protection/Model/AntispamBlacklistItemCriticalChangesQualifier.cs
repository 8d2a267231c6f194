/*
 * Snapshots a blacklist item's type and value at construction. It later reports whether another
 * item differs from that snapshot in either field.
 */
using Configuration.SecurityForExchange.Antispam.Engine;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public class AntispamBlacklistItemCriticalChangesQualifier : IModelCriticalChangesQualifier<IAntispamBlacklistItem>
    {
        private readonly AntispamBlacklistItemType _itemType;
        private readonly string _itemValue;

        public AntispamBlacklistItemCriticalChangesQualifier(IAntispamBlacklistItem item)
        {
            _itemType = item.ItemType;
            _itemValue = item.ItemValue;
        }

        public bool DoesModelCriticalyChanged(IAntispamBlacklistItem newValue)
        {
            // String != compares text, so an equal value held in another instance is no change.
            // Edits to any other property never count.
            return (newValue.ItemType != _itemType) || (newValue.ItemValue != _itemValue);
        }
    }
}
