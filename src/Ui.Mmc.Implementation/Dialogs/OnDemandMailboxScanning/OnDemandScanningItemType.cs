/*
 * Kinds of mailbox items an on-demand scan can target.
 */
namespace Ui.Mmc.Implementation.Dialogs.OnDemandMailboxScanning
{
    public enum OnDemandScanningItemType
    {
        UserMailbox,
        PublicFolder
    }
}
