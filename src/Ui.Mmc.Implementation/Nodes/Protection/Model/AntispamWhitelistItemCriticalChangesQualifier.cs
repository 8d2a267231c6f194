/*
 * Records a whitelist item's type, value, sender flag and mass-mail-only flag at construction. It
 * later reports whether another item differs from that record in any of the four.
 */
using Configuration.SecurityForExchange.Antispam.Engine;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public sealed class AntispamWhitelistItemCriticalChangesQualifier : IModelCriticalChangesQualifier<IAntispamWhitelistItem>
    {
        private readonly AntispamWhitelistItemType _itemType;
        private readonly string _itemValue;
        private readonly bool _isSender;
        private readonly bool _isMassMailExclusionOnly;


        public AntispamWhitelistItemCriticalChangesQualifier(IAntispamWhitelistItem item)
        {
            _itemType = item.ItemType;
            _itemValue = item.ItemValue;
            _isSender = item.IsSender;
            _isMassMailExclusionOnly = item.IsMassMailExclusionOnly;
        }

        /// <summary>
        /// A change to any single one of the four values counts as critical. Example: the same
        /// ItemValue with IsSender flipped from true to false returns true. Changes to the comment
        /// or modification data never count.
        /// </summary>
        public bool DoesModelCriticalyChanged(IAntispamWhitelistItem newValue)
        {
            return (newValue.ItemType != _itemType) ||
                   (newValue.ItemValue != _itemValue) ||
                   (newValue.IsSender != _isSender) ||
                   (newValue.IsMassMailExclusionOnly != _isMassMailExclusionOnly);
        }
    }
}
