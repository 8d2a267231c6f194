/*
 * Names four icon indexes for backup item actions, each aliasing an existing MmcIcons constant.
 */
namespace Quarantine.Backup.MVVM
{
    public static class Icons
    {
        public const int DeleteObject = Ui.Mmc.Implementation.MmcIcons.Remove;
        public const int SaveToDisk = Ui.Mmc.Implementation.MmcIcons.SaveOnDisk;
        public const int ClaimNotSpam = Ui.Mmc.Implementation.MmcIcons.SendToAnalysis;
        public const int ResendObject = Ui.Mmc.Implementation.MmcIcons.SendToRecipient;
    }
}
