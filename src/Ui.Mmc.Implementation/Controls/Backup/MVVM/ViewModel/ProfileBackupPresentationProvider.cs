/*
 * Manages which backup source and watchdog a named profile reads from, and hands out the matching
 * backup presentation. SelectSource lets the user pick a source in a dialog, and UpdateSources
 * picks one from the stored filters without any dialog. Both write the choice into the profile's
 * filter subset through SaveSelectedConfigurationInSubset, which then updates SavedConfiguration.
 * That property raises SourceChanged only on a real change. GetBackupPresentation then uses the
 * saved watchdog name to reach the remote service.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BackupServices.ClientFacade;
using Common.Services;
using Configuration.SecurityForExchange.Backup;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Services;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Controls.Backup.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed partial class ProfileBackupPresentationProvider : IBackupPresentationProvider
    {
        private readonly string _profileName;
        private readonly Common.Services.IProviderFactory _remoteServiceProviderFactory;
        private readonly IResourceProvider _resourceProvider;
        private readonly IConfigurationManager _configurationManager;
        private readonly IDialogPresenter _dialogPresenter;
        private readonly IHelpExecuter _helpExecutor;
        private readonly IConfigurationManager _localConfigurationManager;
        private readonly IObjectCreator _objectFactory;
        /// <summary>
        /// The last source and watchdog chosen; null until a source has been selected or resolved.
        /// </summary>
        private ProfileBackupSourceViewModel _savedConfiguration;

        /// <summary>
        /// Starting with a no-op handler lets the setter raise the event without a null check, even
        /// when nothing has subscribed.
        /// </summary>
        public event Action SourceChanged = Actions.DoNothing;

        public ProfileBackupPresentationProvider(Common.Services.IProviderFactory remoteServiceProviderFactory, IResourceProvider resourceProvider, IConfigurationManager configurationManager, IConfigurationManager localConfigurationManager, IObjectCreator objectFactory, string profileName, IHelpExecuter helpExecutor, IDialogPresenter dialogPresenter)
        {
            _remoteServiceProviderFactory = remoteServiceProviderFactory;
            _resourceProvider = resourceProvider;
            _configurationManager = configurationManager;
            _localConfigurationManager = localConfigurationManager;
            _objectFactory = objectFactory;
            _profileName = profileName;
            _helpExecutor = helpExecutor;
            _dialogPresenter = dialogPresenter;
        }

        public ProfileBackupSourceViewModel SavedConfiguration
        {
            [return: Enterprise.Common.NullIsOk]
            get { return _savedConfiguration; }
            // The comparison uses only the backup and watchdog names. An equal value is dropped,
            // so the old instance is kept and no event fires; setting null over null is likewise
            // silent.
            private set
            {
                if (ProfileBackupSourceViewModel.AreEqual(value, _savedConfiguration))
                {
                    return;
                }

                _savedConfiguration = value;
                SourceChanged();
            }
        }

        public void SelectSource(IUserFiltersListsForAllServersSubset serverSubsetFilters)
        {
            // The dialog's view model starts with the current saved source selected, so reopening
            // the dialog shows the previous choice.
            var selectSourceDataBaseViewModel = new SelectSourceDataBaseViewModel(GetProfileStorages(), _resourceProvider);
            selectSourceDataBaseViewModel.SelectSource(SavedConfiguration);

            var selectSourceDataBase = new Controls.Backup.MVVM.View.SelectSourceDataBase
            {
                DataContext = selectSourceDataBaseViewModel,
            };

            var view = new EditingDialog(Enterprise.Common.Localizing.Strings.Backup_Source_Title(_resourceProvider), selectSourceDataBase, _helpExecutor);

            // The predicate runs whenever the dialog asks whether OK may run. Each run also
            // refreshes the shown error message, so OK stays disabled while validation fails.
            view.OkCommandCanExecute = () =>
            {
                view.SetValidationErrorMessage(selectSourceDataBaseViewModel.ValidationInformation.FirstError);
                return selectSourceDataBaseViewModel.ValidationInformation.IsValid;
            };

            var dialogResult = _dialogPresenter.ShowDialog(view);
            // Cancelling leaves both the filters and SavedConfiguration unchanged.
            if (dialogResult != DialogResult.OK)
            {
                return;
            }

            // Gets the subset for this profile's name, creating it in the passed filters if
            // absent, so the write below always has a target.
            var currentFilter = new ServerNameToUserFiltersMap(_objectFactory, serverSubsetFilters.ServerUserFilters).EnsureSubsetForServerExists(_profileName);
            SaveSelectedConfigurationInSubset(currentFilter, selectSourceDataBaseViewModel.SelectedSource);
        }

        /// <summary>
        /// Resolves the stored source against the sources currently available. An empty stored name
        /// falls back to the first source. A stored name that is no longer present yields null, and
        /// that clears the saved configuration.
        /// </summary>
        public void UpdateSources()
        {
            var selectSourceDataBaseViewModel = new SelectSourceDataBaseViewModel(GetProfileStorages(), _resourceProvider);
            var filtersForAllServers = _localConfigurationManager.Load<IUserFiltersListsForAllServersSubset>();
            var currentFilter = new ServerNameToUserFiltersMap(_objectFactory, filtersForAllServers.ServerUserFilters).EnsureSubsetForServerExists(_profileName);
            ProfileBackupSourceViewModel profileBackupSourceViewModel = String.IsNullOrEmpty(currentFilter.BackupSource)
                ? selectSourceDataBaseViewModel.Sources.FirstOrDefault()
                : selectSourceDataBaseViewModel.Sources.FirstOrDefault(source => source.BackupName.Equals(currentFilter.BackupSource));
            if (profileBackupSourceViewModel != null)
            {
                // Keeps the stored watchdog only if the source still affects it. For example,
                // stored "W2" with affected servers {W1} becomes "W1"; with no affected servers it
                // becomes null.
                profileBackupSourceViewModel.SelectedWatchdogName = profileBackupSourceViewModel.AffectedServers.Contains(currentFilter.SelectedWatchdogName)
                    ? currentFilter.SelectedWatchdogName
                    : profileBackupSourceViewModel.AffectedServers.FirstOrDefault();
            }

            SaveSelectedConfigurationInSubset(currentFilter, profileBackupSourceViewModel);
        }

        public IBackupPresentation GetBackupPresentation()
        {
            // Without a saved source there is no watchdog to connect to, so an empty presentation
            // stands in for the remote one.
            return SavedConfiguration != null
                ? (IBackupPresentation)_remoteServiceProviderFactory.GetProvider(SavedConfiguration.SelectedWatchdogName).GetService<IProfileBackupPresentation>()
                : new EmptyBackupPresentation();
        }

        /// <summary>
        /// A null selection is written as empty names. Each filter value is assigned only when it
        /// differs, and SavedConfiguration is set last so SourceChanged listeners see the filters
        /// already updated.
        /// </summary>
        private void SaveSelectedConfigurationInSubset(IUserFiltersListSubset currentFilter,
            ProfileBackupSourceViewModel selectedConfiguration)
        {
            var newBackupSourceName = selectedConfiguration?.BackupName ?? string.Empty;
            var newSelectedWatchdogName = selectedConfiguration?.SelectedWatchdogName ?? string.Empty;
            if (!string.Equals(currentFilter.BackupSource, newBackupSourceName))
            {
                currentFilter.BackupSource = newBackupSourceName;
            }
            if (!string.Equals(currentFilter.SelectedWatchdogName, newSelectedWatchdogName))
            {
                currentFilter.SelectedWatchdogName = newSelectedWatchdogName;
            }

            SavedConfiguration = selectedConfiguration;
        }
    }
}
