/*
 * Bundles the thirteen services that a generated-report list view model needs into one immutable
 * object, so that view model takes a single constructor argument. The constructor copies each
 * argument into a get-only property with a private setter, and nothing changes them afterwards.
 * GeneratedReportListViewModelBase reads these properties to fetch report bodies from each server,
 * run tracked saves and deletes, ask for file paths and confirmations, format dates, and log the
 * reports it loads.
 */
using Ui.Mmc.Implementation.Application;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Common.Logging;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using System;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public sealed class GeneratedReportListViewModelArguments
    {
        public GeneratedReportListViewModelArguments(IResourceProvider resourceProvider, ITrackableAsyncOperationPerformer trackableAsyncOperationPerformer, IAsyncBatchRemoteOperationsPerformer asyncBatchRemoteOperationsPerformer, IReportPresenter reportPresenter, IDistributedReportBrowser distributedReportBrowser, Common.Configuration.IRemoteConfigurationManagerFactory configurationManagerFactory, IResultPaneRefreshingManager resultPaneRefreshingManager, IFilePathRequester saveFilePathRequester, IConfirmationRequester confirmationRequester, IReportDateTimeFormatter reportDateTimeFormatter, IComponentLogger<ReportsNodeEvent> logger, ICurrentTimeProvider currentTimeProvider, IFormatProvider formatProvider)
        {
            ResourceProvider = resourceProvider;
            TrackableAsyncOperationPerformer = trackableAsyncOperationPerformer;
            AsyncBatchRemoteOperationsPerformer = asyncBatchRemoteOperationsPerformer;
            ReportPresenter = reportPresenter;
            DistributedReportBrowser = distributedReportBrowser;
            ConfigurationManagerFactory = configurationManagerFactory;
            ResultPaneRefreshingManager = resultPaneRefreshingManager;
            SaveFilePathRequester = saveFilePathRequester;
            ConfirmationRequester = confirmationRequester;
            ReportDateTimeFormatter = reportDateTimeFormatter;
            Logger = logger;
            CurrentTimeProvider = currentTimeProvider;
            FormatProvider = formatProvider;
        }

        public IResourceProvider ResourceProvider { get; private set; }

        public ITrackableAsyncOperationPerformer TrackableAsyncOperationPerformer { get; private set; }

        public IAsyncBatchRemoteOperationsPerformer AsyncBatchRemoteOperationsPerformer { get; private set; }

        public IReportPresenter ReportPresenter { get; private set; }

        public IDistributedReportBrowser DistributedReportBrowser { get; private set; }

        /// <summary>
        /// Gives a configuration manager for a server name; the list view model loads each server's
        /// report registry subset through it.
        /// </summary>
        public Common.Configuration.IRemoteConfigurationManagerFactory ConfigurationManagerFactory { get; private set; }

        /// <summary>
        /// Its AsyncRefresh is handed back as the follow-up of a delete operation, so the result
        /// pane reloads after reports are removed.
        /// </summary>
        public IResultPaneRefreshingManager ResultPaneRefreshingManager { get; private set; }

        /// <summary>
        /// Asked for a destination path when a report is saved; it calls back with the chosen path,
        /// and the report body is then written there.
        /// </summary>
        public IFilePathRequester SaveFilePathRequester { get; private set; }

        public IConfirmationRequester ConfirmationRequester { get; private set; }

        public IReportDateTimeFormatter ReportDateTimeFormatter { get; private set; }

        public IComponentLogger<ReportsNodeEvent> Logger { get; private set; }

        /// <summary>
        /// Converts stored UTC generation times to local time, both for the presenter and for the
        /// timestamp in proposed save file names.
        /// </summary>
        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        /// <summary>
        /// In the list view model it is used only to build the timestamped report name for a
        /// proposed save file name, apart from ReportDateTimeFormatter's own regional settings.
        /// </summary>
        public IFormatProvider FormatProvider { get; private set; }
    }
}
