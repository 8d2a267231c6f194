/*
 * Icon index constants for console nodes and actions, numbered 0 through 25 without gaps. Locked
 * variants have their own separate indices instead of sitting beside their base icons.
 */
namespace Ui.Mmc.Implementation {
    public static class MmcIcons
    {       
        public const int Logotype = 0;
        public const int Server = 1;
        public const int Notifications = 2;
        public const int Quarantine = 3;
        public const int Reports = 4;
        public const int AddServer = 5;
        public const int RemoveServer = 6;
        public const int SaveOnDisk = 7;
        public const int SendToAnalysis = 8;
        public const int SendToRecipient = 9;
        public const int UpdaterSettings = 10;
        public const int UpdateAs = 11;
        public const int UpdateAv = 12;
        public const int Remove = 13;
        public const int Settings = 14;
        public const int Licensing = 15;
        /// <summary>
        /// For example, Notifications is 2 and NotificationsLocked is 16; Quarantine is 3 and
        /// QuarantineLocked is 19.
        /// </summary>
        public const int NotificationsLocked = 16;
        public const int Profiles = 17;
        public const int Profile = 18;
        public const int QuarantineLocked = 19;
        public const int ServerProtection = 20;
        public const int ServerProtectionLocked = 21;
        public const int Servers = 22;
        public const int SettingsLocked = 23;
        public const int UpdaterSettingsLocked = 24;
        public const int LicensingLocked = 25;
    }
}
