/*
 * Kinds of items that a scan-exclusion list can hold.
 */
namespace Ui.Mmc.Implementation.Controls.AdObjectsEditableList
{
    public enum ScanExcludedItemType
    {
        Manual,
        AdItem,
        AdContainer
    }
}
