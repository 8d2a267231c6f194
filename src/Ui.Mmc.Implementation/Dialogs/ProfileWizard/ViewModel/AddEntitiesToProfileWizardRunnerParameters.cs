/*
 * Carries the settings and services that AddEntitiesToProfileWizardRunner needs, so its internal
 * constructor takes one object instead of ten arguments. Every setter is private and is used only
 * in the constructor, so the values do not change after construction.
 */
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.HelpPresenting;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Navigation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;

namespace Ui.Mmc.Implementation.Dialogs.ProfileWizard.ViewModel {
    internal class AddEntitiesToProfileWizardRunnerParameters {
        public AddEntitiesToProfileWizardRunnerParameters(
            string profileDisplayName,
            Action<string> addEntityToProfile,
            IConfigurationManager configurationManager,
            ITrackableAsyncOperationPerformer executor,
            ISynchronizationContext context,
            IDialogPresenter dialogPresenter,
            IHelpExecuter helpExecutor,
            IHelpPresenter helpPresenter,
            IResourceProvider resourceProvider,
            IComponentLogger<NavigationWindowViewModelEvents> logger) {
            // Every value goes through one null check, including the profile name and the
            // callback. This is where an unset ProfileDisplayName on the wizard is checked.
            AdvancedGuard.CheckValuesNotNull(profileDisplayName, addEntityToProfile, configurationManager, executor, context, dialogPresenter, helpExecutor, helpPresenter, resourceProvider, logger);

            this.ProfileDisplayName = profileDisplayName;
            this.AddEntityToProfile = addEntityToProfile;
            this.ConfigurationManager = configurationManager;
            this.Executor = executor;
            this.Context = context;
            this.DialogPresenter = dialogPresenter;
            this.HelpExecutor = helpExecutor;
            this.HelpPresenter = helpPresenter;
            this.ResourceProvider = resourceProvider;
            this.Logger = logger;
        }

        /// <summary>
        /// The runner uses it to build the localized wizard title.
        /// </summary>
        public string ProfileDisplayName { get; private set; }

        /// <summary>
        /// Called with each picked server name when the user submits.
        /// </summary>
        public Action<string> AddEntityToProfile { get; private set; }

        public IConfigurationManager ConfigurationManager { get; private set; }

        /// <summary>
        /// Creates the submit command that runs the add operation with stop tracking.
        /// </summary>
        public ITrackableAsyncOperationPerformer Executor { get; private set; }

        /// <summary>
        /// Context on which the callback runs and on which the non-blocking wizard is shown.
        /// </summary>
        public ISynchronizationContext Context { get; private set; }

        public IDialogPresenter DialogPresenter { get; private set; }

        public IHelpExecuter HelpExecutor { get; private set; }

        public IHelpPresenter HelpPresenter { get; private set; }

        public IResourceProvider ResourceProvider { get; private set; }

        public IComponentLogger<NavigationWindowViewModelEvents> Logger { get; private set; }
    }
}
