/*
 * Describes one backup source as a SQL server and instance pair, along with the servers it affects
 * and the watchdog chosen among them. Equality for change detection is by name only.
 */
using System;
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class ProfileBackupSourceViewModel
    {
        public ProfileBackupSourceViewModel(string sqlServerName, string instanceName)
        {
            SqlServerName = sqlServerName;
            InstanceName = instanceName;
        }

        public string SqlServerName { get; }

        public string InstanceName { get; }

        /// <summary>
        /// For example, server "SRV" and instance "INST" give "SRV\INST". The result always
        /// contains the backslash, so it is never empty.
        /// </summary>
        public string BackupName => SqlServerName + "\\" + InstanceName;

        /// <summary>
        /// Settable after construction; the provider reads it to check and default the selected
        /// watchdog.
        /// </summary>
        public IEnumerable<string> AffectedServers { get; set; }

        public string SelectedWatchdogName { get; set; }

        /// <summary>
        /// Compares only BackupName and SelectedWatchdogName, not AffectedServers. Null counts as
        /// empty names, but a real instance's BackupName is never empty, so null equals only null.
        /// </summary>
        public static bool AreEqual([Enterprise.Common.NullIsOk] ProfileBackupSourceViewModel first, [Enterprise.Common.NullIsOk] ProfileBackupSourceViewModel second)
        {
            return GetBackupNameSafely(first) == GetBackupNameSafely(second) && GetWatchdogNameSafely(first) == GetWatchdogNameSafely(second);
        }

        private static string GetBackupNameSafely(ProfileBackupSourceViewModel profileBackupSourceViewModel)
        {
            return profileBackupSourceViewModel?.BackupName ?? String.Empty;
        }

        private static string GetWatchdogNameSafely(ProfileBackupSourceViewModel profileBackupSourceViewModel)
        {
            return profileBackupSourceViewModel?.SelectedWatchdogName ?? String.Empty;
        }
    }
}
