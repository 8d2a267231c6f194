/*
 * Builds and shows the wizard that adds servers to a profile. The constructor stores the shared
 * services and the caller sets ProfileDisplayName. Each CreateWizardRunner or Request call then
 * bundles them into AddEntitiesToProfileWizardRunnerParameters and builds a new
 * AddEntitiesToProfileWizardRunner, so every request gets its own dialog with freshly loaded
 * candidates.
 */
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    public class AddEntitiesToProfileWizard : INewProfileMemberRequester {
        readonly IConfigurationManager _configurationManager;
        readonly ISynchronizationContext _context;
        readonly IDialogPresenter _dialogPresenter;
        readonly ITrackableAsyncOperationPerformer _executor;
        readonly IHelpExecuter _helpExecutor;
        readonly IHelpPresenter _helpPresenter;
        readonly IComponentLogger<NavigationWindowViewModelEvents> _logger;
        readonly IResourceProvider _resourceProvider;

        public AddEntitiesToProfileWizard(
            IConfigurationManager configurationManager,
            IDialogPresenter dialogPresenter,
            IHelpExecuter helpExecutor,
            IHelpPresenter helpPresenter,
            IResourceProvider resourceProvider,
            ITrackableAsyncOperationPerformer executor,
            ISynchronizationContext context,
            IComponentLogger<NavigationWindowViewModelEvents> logger) {
            // Every dependency goes through one null check before it is stored.
            AdvancedGuard.CheckValuesNotNull(configurationManager, dialogPresenter, helpExecutor, helpPresenter, resourceProvider, executor, context, logger);

            this._configurationManager = configurationManager;
            this._dialogPresenter = dialogPresenter;
            this._helpExecutor = helpExecutor;
            this._helpPresenter = helpPresenter;
            this._resourceProvider = resourceProvider;
            this._executor = executor;
            this._context = context;
            this._logger = logger;
        }

        /// <summary>
        /// Wizard title text. It is passed into the parameters' null check, so it must be set
        /// before CreateWizardRunner or Request is called.
        /// </summary>
        public string ProfileDisplayName { get; set; }

        /// <summary>
        /// addEntityToProfile is called with each picked server name when the user submits. The
        /// runner returned here has not been shown yet.
        /// </summary>
        public AddEntitiesToProfileWizardRunner CreateWizardRunner(Action<string> addEntityToProfile) {
            var addEntitiesToProfileWizardRunnerParameters = new AddEntitiesToProfileWizardRunnerParameters(this.ProfileDisplayName, addEntityToProfile, this._configurationManager, this._executor, this._context, this._dialogPresenter, this._helpExecutor, this._helpPresenter, this._resourceProvider, this._logger);
            return new AddEntitiesToProfileWizardRunner(addEntitiesToProfileWizardRunnerParameters);
        }

        /// <summary>
        /// Shows the wizard modally through RunWizard, so this returns only after the dialog
        /// closes. entityProvidedContinuation receives each picked name.
        /// </summary>
        public void Request(Action<string> entityProvidedContinuation, [NullIsOk] string proposedEntityObject = null) {
            this.CreateWizardRunner(entityProvidedContinuation).RunWizard();
        }
    }
}
