/*
 * Exposes two ranged integer settings of a backup configuration subset, the maximum days an item
 * is kept and the maximum storage size in megabytes, as child view models attached to whichever
 * subset is assigned.
 */
using Configuration.SecurityForExchange.Backup;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public class BackupConfigurationViewModel :
        ViewModelBase
    {
        private IBackupConfigurationSubset2 _configurationSubset;

        public BackupConfigurationViewModel()
        {
            // Each child is created with only a selector for its setting and has no source until
            // ConfigurationSubset is assigned.
            MaxDaysSpentInStorage =
                new SubsetRangedIntValueViewModel<IBackupConfigurationSubset2>(
                    settings => settings.MaxDaysSpentInStorage);
            MaxStorageSizeInMegaBytes =
                new SubsetRangedIntValueViewModel
                    <IBackupConfigurationSubset2>(settings => settings.MaxStorageSizeInMegaBytes);
        }

        public IBackupConfigurationSubset2 ConfigurationSubset
        {
            get { return _configurationSubset; }
            set
            {
                _configurationSubset = value;

                // Both children are pointed at the new subset before change notification is
                // raised, so bound views read values from the new source.
                MaxDaysSpentInStorage.UpdatePropertySource(value);
                MaxStorageSizeInMegaBytes.UpdatePropertySource(value);
                OnPropertiesChanged();
            }
        }

        public SubsetRangedIntValueViewModel<IBackupConfigurationSubset2>
            MaxDaysSpentInStorage { get; set; }

        public SubsetRangedIntValueViewModel<IBackupConfigurationSubset2>
            MaxStorageSizeInMegaBytes { get; set; }
    }
}
