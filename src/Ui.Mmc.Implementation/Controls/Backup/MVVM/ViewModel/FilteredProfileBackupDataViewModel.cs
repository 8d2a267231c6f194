/*
 * Shows backup data for a profile-based source and exposes the chosen source's name, affected
 * servers and watchdog as bindable strings. All three strings are read from the presentation
 * provider's SavedConfiguration. The provider's SourceChanged event re-raises their change
 * notifications, and the pane model's BackupReaderChanged event reloads the data.
 * SelectSourceCommand opens the provider's selection dialog.
 */
using System.Linq;
using System.Windows.Input;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class FilteredProfileBackupDataViewModel : FilteredBackupDataViewModel
    {
        private readonly ProfileBackupPresentationProvider _profileBackupPresentationProvider;

        public FilteredProfileBackupDataViewModel(FilteredBackupDataViewModelArguments filteredBackupDataViewModelArguments, ProfileBackupPresentationProvider backupPresentationProvider)
            : base(filteredBackupDataViewModelArguments)
        {
            _profileBackupPresentationProvider = backupPresentationProvider;
            _profileBackupPresentationProvider.SourceChanged += Weak.Action(OnSourceChanged);

            // The lambda reads PaneModel.Filters each time the command runs, so the dialog always
            // writes into the pane's current filter set.
            SelectSourceCommand = new CommandSkeleton(() => _profileBackupPresentationProvider.SelectSource(filteredBackupDataViewModelArguments.PaneModel.Filters));

            // A new backup reader means the displayed rows are stale, so the data is reloaded when
            // the reader changes.
            this.FilteredBackupDataViewModelArguments.PaneModel.BackupReaderChanged += Weak.Action(this.RefreshData);
        }

        /// <summary>
        /// Empty string, not null, when no source has been saved.
        /// </summary>
        public string SourceName => _profileBackupPresentationProvider.SavedConfiguration?.BackupName ?? string.Empty;

        /// <summary>
        /// Servers are joined with ';', so servers A and B give "A;B". With no saved configuration
        /// a single empty string is joined, which gives "".
        /// </summary>
        public string SourceAffectedServers => string.Join(";", _profileBackupPresentationProvider.SavedConfiguration?.AffectedServers.ToArray() ??
                                                                string.Empty.Yield());

        public string WatchdogName => _profileBackupPresentationProvider.SavedConfiguration?.SelectedWatchdogName ?? string.Empty;

        public ICommand SelectSourceCommand { get; }

        /// <summary>
        /// All three properties come from SavedConfiguration, so one source change must notify
        /// every one of them.
        /// </summary>
        private void OnSourceChanged()
        {
            InvokePropertyChanged(() => SourceName);
            InvokePropertyChanged(() => SourceAffectedServers);
            InvokePropertyChanged(() => WatchdogName);
        }
    }
}
