/*
 * Carries everything a report generation task list view model needs as a single constructor
 * argument. That covers the observable task collection it shows and the services for requesting,
 * creating, confirming, presenting, logging, time handling and refreshing. The constructor only
 * copies each parameter into a property whose setter is private. It runs no null checks, so a
 * missing value surfaces only when the consumer uses it. The collection is stored by reference, so
 * either subset-based collection in this folder can be passed, and later reloads of that
 * collection reach the consumer.
 */
using System.Collections.ObjectModel;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Enterprise.Common.Logging;
using Enterprise.Common;
using Common.Services;
using Common.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{    
    public sealed class ReportGenerationTaskListViewModelArguments
    {
        /// <summary>
        /// The assignments are not in parameter order, but each parameter goes to the property of
        /// the same name. A new parameter needs both a property and an assignment here.
        /// </summary>
        public ReportGenerationTaskListViewModelArguments(ObservableCollection<IRenviliaReportGenerationTaskScheduleSettingsSubset> taskSettingsCollection, IReportDateTimeFormatter reportDateTimeFormatter, IEntityRequester<ReportGenerationTaskSettings> taskSettingsRequester, IObjectCreator objectCreator, ITrackableAsyncOperationPerformer operationPerformer, IProviderFactory serviceProviderFactory, IResultPaneRefreshingManager refreshingManager, IConfirmationRequester confirmationRequester, IReportPresenter reportPresenter, IRemoteConfigurationManagerFactory remoteConfigurationManagerFactory,
            IComponentLogger<ReportViewModelEvents> reportViewModelEventsLogger, CommonServices commonServices, ServerTimeProviderFactory serverTimeProviderFactory,
            ReportsSettingsContainer settingsContainer)
        {
            SettingsContainer = settingsContainer;
            ServerTimeProviderFactory = serverTimeProviderFactory;
            TaskSettingsCollection = taskSettingsCollection;
            ReportDateTimeFormatter = reportDateTimeFormatter;
            TaskSettingsRequester = taskSettingsRequester;
            ObjectCreator = objectCreator;
            OperationPerformer = operationPerformer;
            ServiceProviderFactory = serviceProviderFactory;
            RefreshingManager = refreshingManager;
            ConfirmationRequester = confirmationRequester;
            ReportPresenter = reportPresenter;
            RemoteConfigurationManagerFactory = remoteConfigurationManagerFactory;
            ReportViewModelEventsLogger = reportViewModelEventsLogger;
            CommonServices = commonServices;
        }

        /// <summary>
        /// Typed as ObservableCollection, so a consumer can follow the collection's change
        /// notifications, such as those raised when OnBatchLoaded refills it.
        /// </summary>
        public ObservableCollection<IRenviliaReportGenerationTaskScheduleSettingsSubset> TaskSettingsCollection { get; private set; }

        public IReportDateTimeFormatter ReportDateTimeFormatter { get; private set; }

        /// <summary>
        /// Requests instances of ReportGenerationTaskSettings, the wrapper type defined in this
        /// folder.
        /// </summary>
        public IEntityRequester<ReportGenerationTaskSettings> TaskSettingsRequester { get; private set; }

        public IObjectCreator ObjectCreator { get; private set; }

        public ITrackableAsyncOperationPerformer OperationPerformer { get; private set; }

        public IProviderFactory ServiceProviderFactory { get; private set; }

        public IResultPaneRefreshingManager RefreshingManager { get; private set; }

        public IConfirmationRequester ConfirmationRequester { get; private set; }

        public IReportPresenter ReportPresenter { get; private set; }

        public IRemoteConfigurationManagerFactory RemoteConfigurationManagerFactory { get; private set; }

        public IComponentLogger<ReportViewModelEvents> ReportViewModelEventsLogger { get; private set; }

        public CommonServices CommonServices { get; private set; }

        public ServerTimeProviderFactory ServerTimeProviderFactory { get; private set; }

        public ReportsSettingsContainer SettingsContainer { get; private set; }
    }
}
