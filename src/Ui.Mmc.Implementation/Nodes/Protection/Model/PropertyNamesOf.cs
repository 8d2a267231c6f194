/*
 * String constants holding property names of item view models, for binding or sorting by name. The
 * type parameter is unused, so every closed type carries the same values.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public static class PropertyNamesOf<TItem>
    {
        public const string AddressType = "AddressType";
        public const string ItemValue = "ItemValue";
        public const string SenderOrReceiver = "SenderOrReceiver";
        public const string IsMassMailExclusionOnly = "IsMassMailExclusionOnly";
        public const string LastModifiedOnUtcFormatted = "LastModifiedOnUtcFormatted";
        public const string LastModifiedOnUtc = "LastModifiedOnUtc";
        public const string LastModifiedBy = "LastModifiedBy";
        public const string Comment = "Comment";
    }
}
