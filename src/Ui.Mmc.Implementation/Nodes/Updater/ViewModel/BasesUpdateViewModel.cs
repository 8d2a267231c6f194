/*
 * Base view model for starting a bases update and showing its status. Subclasses supply the
 * updater task settings. They also push status snapshots through LastUpdateStatus, which refreshes
 * the running state, the result text, the issue date and the start command. The update source
 * folder is checked on a serialized copy of the settings before the real settings change, and the
 * error is shown through validation. Starting an update sets a requested flag. The flag is cleared
 * after a configured delay, and until then the start command stays disabled.
 */
using System.Linq;
using System.Windows.Input;
using Enterprise.Common.Localizing;
using Enterprise.Common.Updater;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Configuration;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public abstract class BasesUpdateViewModel : ViewModelBase
    {
        private readonly BasesUpdateViewModelArguments _arguments;
        private IUpdateStatusSubset _lastUpdateStatus;
        private bool _isUpdateRequested;
        private string _updateSourceFolderError;

        protected BasesUpdateViewModel(BasesUpdateViewModelArguments arguments, BasesIssueDateViewModel basesIssueDate, bool isUpdateSourceSelectable)
        {
            _arguments = arguments;
            BasesIssueDate = basesIssueDate;
            IsUpdateSourceSelectable = isUpdateSourceSelectable;
            // Starting is blocked while a request is pending or an update is running. Selecting a
            // folder needs a selectable source and loaded settings.
            StartUpdateCommand = new CommandSkeleton(StartUpdate, () => !IsUpdateRequested && !IsUpdateRunning);
            SelectUpdateSourceCommand = new CommandSkeleton(() => _arguments.UserFolderRequester.RequestFolder(folder => UpdateSourceFolder = folder, true), () => IsUpdateSourceSelectable && UpdaterTaskSettings != null);
            // Registers the folder property with the validation system. Its error is whatever the
            // setter last stored in _updateSourceFolderError.
            AddValidatedProperty(() => UpdateSourceFolder, () => _updateSourceFolderError);
        }

        public BasesIssueDateViewModel BasesIssueDate { get; private set; }

        public ProfileCentralizationViewModel ProfileCentralization { get; set; }

        public bool IsUpdateSourceSelectable { get; private set; }

        public ICommand StartUpdateCommand { get; private set; }

        public ICommand SelectUpdateSourceCommand { get; private set; }

        public string UpdateSourceFolder
        {
            get { return UpdaterTaskSettings == null ? null : UpdaterTaskSettings.UpdateSourceFolder; }
            set
            {
                var serializer = _arguments.XmlSerializerProvider;
                // The XML round trip gives a separate copy of the settings. Validation can then
                // run on the new folder without touching the real settings. This needs
                // UpdaterTaskSettings to be non-null.
                var candidate = serializer.Deserialize<IUpdaterTaskSettings>(serializer.Serialize(UpdaterTaskSettings), UpdaterTaskSettings.GetType());
                candidate.UpdateSourceFolder = value;
                // Only the first validation message is kept. If there are none, the value is null
                // and the folder is accepted.
                _updateSourceFolderError = _arguments.Validator.Validate(candidate).Select(result => result.Message).FirstOrDefault();
                if (_updateSourceFolderError == null)
                {
                    UpdaterTaskSettings.UpdateSourceFolder = value;
                }
                OnThisPropertyChanged();
                // Raised even when the value is rejected, so the bound field and the error display
                // both refresh.
                OnThisPropertyChanged(() => ValidationInformation);
            }
        }

        public bool IsUpdateRunning
        {
            get { return _lastUpdateStatus != null && _lastUpdateStatus.IsUpdateRunning; }
        }

        public bool IsUpdateRequested
        {
            get { return _isUpdateRequested; }
            private set
            {
                _isUpdateRequested = value;
                OnThisPropertyChanged();
                ((CommandSkeleton)StartUpdateCommand).RaiseCanExecuteChanged();
            }
        }

        public string LastUpdateResult
        {
            get
            {
                // Falls back to the localized "has not been run" text when no status has arrived
                // or the status has no result code.
                if (_lastUpdateStatus == null || !_lastUpdateStatus.LastUpdateResultCode.HasValue)
                {
                    return _arguments.ResourceProvider.GetString_Update_HasNotBeenRun();
                }
                return AttributeBasedEnumValueLocalizer<UpdateResultCode>.GetLocalizedValue(_lastUpdateStatus.LastUpdateResultCode.Value, _arguments.ResourceProvider);
            }
        }

        protected IUpdateStatusSubset LastUpdateStatus
        {
            set
            {
                _lastUpdateStatus = value;
                // The value is dereferenced, so callers must not pass null.
                BasesIssueDate.BaseIssueDateUtc = value.BasesIssueDate;
                // Both the running state and the result text depend on _lastUpdateStatus, so every
                // property is refreshed and the start command re-checked.
                OnPropertiesChanged();
                ((CommandSkeleton)StartUpdateCommand).RaiseCanExecuteChanged();
            }
        }

        protected abstract IUpdaterTaskSettings UpdaterTaskSettings { get; }

        protected void OnModelChanged()
        {
            OnPropertiesChanged();
        }

        private void StartUpdate()
        {
            // Set before Run executes, so a second click cannot start another update while this
            // one is being requested.
            IsUpdateRequested = true;
            _arguments.UpdateOperator.Run.Execute(null);
            // Clears the flag once UpdateRequestedStateDuration has passed. The setter then
            // re-enables the start command, unless a status update by then shows an update
            // running.
            _arguments.DelayedExecuter.AddDelayedJob(_arguments.UpdateRequestedStateDuration, () => IsUpdateRequested = false);
        }
    }
}
