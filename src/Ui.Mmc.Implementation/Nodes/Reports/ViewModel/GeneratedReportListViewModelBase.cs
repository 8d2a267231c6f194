/*
 * Keeps a sorted, observable list of reports already generated on a set of servers and runs the
 * save, show and delete actions on them. A finished batch load ends in Refresh. Refresh clears the
 * list, disposes any earlier loading task and asks the batch performer to load the report registry
 * of each server name supplied by the derived class. Each server's result is merged into the list
 * as it arrives. The three commands take the current selection as their parameter, and saves and
 * deletes run as tracked operations built from the services in the shared arguments object.
 */
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Configuration.SecurityForExchange.Statistics;
using Common.Configuration;
using Common.Logging;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Helpers;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Configuration;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    public abstract class GeneratedReportListViewModelBase : ViewModelBase, IBatchLoadable, IDisposable
    {
        private readonly GeneratedReportListViewModelArguments _arguments;
        private readonly string _filter;
        /// <summary>
        /// Handle of the loading task started by the last Refresh; it is replaced on each Refresh
        /// and disposed by Refresh and Dispose.
        /// </summary>
        private IDisposable _reportGettingTask;

        /// <summary>
        /// Supplies the servers to read reports from; it is passed to the batch performer as a
        /// delegate, so the performer decides when it is called.
        /// </summary>
        protected abstract string[] GetReportHostServerNames();

        protected GeneratedReportListViewModelBase(GeneratedReportListViewModelArguments arguments)
        {
            _arguments = arguments;

            // Built once: the report extension appears on both sides of the bar, so an extension X
            // gives the filter *X|*X, which is passed to the save file path requester.
            _filter = string.Format("*{0}|*{0}", _arguments.ResourceProvider.GetString_ReportExtension());

            Reports = new ObservableCollection<GeneratedReportViewModel>();

            // Save and Show act on one report, so they are enabled only when the selection holds
            // exactly one item; the Single call in the execute delegate relies on that.
            SaveReportCommand = new RelayCommand(delegate(object reportViewModel)
                                                     {
                                                         SaveReport(GetSelectedReports(reportViewModel).Single());
                                                     }, delegate(object reportViewModel)
                                                            {
                                                                return GetSelectedReports(reportViewModel).Length ==
                                                                       1;
                                                            });

            ShowReportCommand = new RelayCommand(delegate(object reportViewModel)
                                                     {
                                                         ShowReport(GetSelectedReports(reportViewModel).Single());
                                                     }, delegate(object reportViewModel)
                                                            {
                                                                return GetSelectedReports(reportViewModel).Length ==
                                                                       1;
                                                            });

            // Delete works on any non-empty selection, and confirmation is asked before anything
            // is removed.
            DeleteReportCommand = new RelayCommand(delegate(object reportViewModel)
                                                       {
                                                           DeleteReportsWithConfirmation(
                                                               GetSelectedReports(reportViewModel));
                                                       }, delegate(object reportViewModel)
                                                              {
                                                                  return GetSelectedReports(reportViewModel).Any();
                                                              });
        }

        public ObservableCollection<GeneratedReportViewModel> Reports { get; private set; }

        public ICommand SaveReportCommand { get; private set; }

        public ICommand ShowReportCommand { get; private set; }

        public ICommand DeleteReportCommand { get; private set; }

        public void OnStartBatchLoading()
        {
        }

        /// <summary>
        /// Each completed batch load reloads the whole list from the servers.
        /// </summary>
        public void OnBatchLoaded()
        {
            Refresh();
        }

        /// <summary>
        /// Fetching the body and writing the file both happen inside the tracked operation;
        /// File.WriteAllText creates the file or overwrites an existing one. The returned
        /// Actions.DoNothing is the follow-up handed back to the performer, while DeleteReports
        /// hands back a refresh.
        /// </summary>
        public void SaveReport(GeneratedReportViewModel reportViewModel, string filePath)
        {
            _arguments.TrackableAsyncOperationPerformer.Execute(
                new AsyncOperation(
                    _arguments.ResourceProvider.GetString_Report_SavingReports(),
                    delegate(IOperationTracker _)
                        {
                            File.WriteAllText(filePath, _arguments.DistributedReportBrowser.GetBody(reportViewModel.ServerName, reportViewModel.Id));
                            return Actions.DoNothing;
                        }));
        }

        /// <summary>
        /// The body is fetched inside the factory lambda, so the remote call happens only when the
        /// presenter invokes it, not when ShowReport runs; the local generation time is passed
        /// alongside.
        /// </summary>
        public void ShowReport(GeneratedReportViewModel reportViewModel)
        {
            _arguments.ReportPresenter.TryPresentReport(
                () => new Enterprise.Statistics.Report(
                          reportViewModel.Name,
                          _arguments.DistributedReportBrowser.GetBody(reportViewModel.ServerName, reportViewModel.Id)),
                GetLocalReportGenerationTime(reportViewModel));
        }

        /// <summary>
        /// Removes the reports one at a time in a cancellable tracked operation whose total work is
        /// the number of reports; with five reports, for example, progress reads 2 of 5 after two
        /// removals.
        /// </summary>
        public void DeleteReports(GeneratedReportViewModel[] reportViewModels)
        {
            _arguments.TrackableAsyncOperationPerformer.Execute(
                new AsyncOperation(
                    _arguments.ResourceProvider.GetString_Report_DeletingReports(),
                    delegate(IOperationTracker tracker)
                        {
                            // ShouldStop is checked before each removal, so cancelling stops
                            // between reports, and reports already removed stay removed.
                            for (int i = 0; !tracker.ShouldStop && i < reportViewModels.Length; i++)
                            {
                                GeneratedReportViewModel reportViewModel = reportViewModels[i];

                                try
                                {
                                    _arguments.DistributedReportBrowser.Remove(
                                        reportViewModel.ServerName,
                                        reportViewModel.Id);
                                }
                                catch (Exception exception)
                                {
                                    // Critical exceptions pass through unchanged; any other
                                    // failure is wrapped together with the report's name and ends
                                    // the loop, so later reports in the array are not attempted.
                                    if (exception.IsCriticalException())
                                    {
                                        throw;
                                    }

                                    throw new HumanReadableException(
                                        _arguments.ResourceProvider.GetString_Report_DeleteError(
                                            reportViewModel.Name),
                                        exception);
                                }

                                // Counted only after a removal succeeds.
                                tracker.WorkProcessed++;
                            }

                            // The refresh follow-up is returned only when the loop ends without
                            // throwing, which includes stopping early on cancellation.
                            return delegate
                                       {
                                           _arguments.ResultPaneRefreshingManager.AsyncRefresh();
                                       };
                        })
                    {
                        TotalWork = reportViewModels.Length,
                        CancellationMode = OperationCancellationMode.AllowCancellation
                    });
        }

        public void Dispose()
        {
            // Disposes the loading task started by the last Refresh, if there was one.
            if (_reportGettingTask != null)
            {
                _reportGettingTask.Dispose();
            }
        }

        private void Refresh()
        {
            // The list is emptied before loading starts, so results from the previous load are not
            // kept and new results merge into an empty list.
            Reports.Clear();

            // The previous task is disposed before a new one is started, so only one loading
            // handle is held at a time.
            if (_reportGettingTask != null)
            {
                _reportGettingTask.Dispose();
            }

            _reportGettingTask =
                _arguments.AsyncBatchRemoteOperationsPerformer.StartBatchRemoteOperations(
                    GetReportHostServerNames,
                    delegate(string serverName)
                        {
                            // The server name travels with its loaded subset in an anonymous
                            // object, so the result callback knows which server the reports came
                            // from.
                            return new
                                       {
                                           serverName,
                                           reportRegistry = GetReportStorageRegistrySubset(serverName)
                                       };
                        },
                    result =>
                        {
                            AddLoadedReports(result.serverName, result.reportRegistry);
                        });
        }

        private void AddLoadedReports(string serverName, IReportStorageRegistrySubset3 reportStorageRegistrySubset)
        {
            // Merges the new server's reports with those already shown and sorts the whole list
            // newest first by UTC generation time; for example, existing reports at 10:00 and
            // 08:00 plus a new one at 09:00 give 10:00, 09:00, 08:00.
            GeneratedReportViewModel[] reports =
                Reports.Concat(CreateReportViewModels(serverName, reportStorageRegistrySubset)).
                    OrderByDescending(report => report.ReportDescriptor.UtcGenerationTime).ToArray();

            // The content is replaced in one step, so the collection instance exposed through
            // Reports stays the same.
            Reports.ReplaceContentWithRange(reports);

            // Every report in the merged list is logged, so reports from servers that answered
            // earlier are logged again for each later server.
            foreach (GeneratedReportViewModel report in reports)
            {
                _arguments.Logger.Write(report.Name, ReportsNodeEvent.ReportsHasBeenLoadedSuccessfully);
            }
        }

        private IEnumerable<GeneratedReportViewModel> CreateReportViewModels(string serverName, IReportStorageRegistrySubset3 reportStorageRegistrySubset)
        {
            return
                reportStorageRegistrySubset.Reports.Select(
                    report =>
                    new GeneratedReportViewModel(serverName, report, _arguments.ResourceProvider, _arguments.ReportDateTimeFormatter));
        }

        /// <summary>
        /// Loads the registry subset through the given server's configuration manager and upgrades
        /// its report list in place before returning it.
        /// </summary>
        private IReportStorageRegistrySubset3 GetReportStorageRegistrySubset(string serverFqdn)
        {
            IReportStorageRegistrySubset3 reportStorageRegistrySubset =
                _arguments.ConfigurationManagerFactory.GetConfigurationManager(serverFqdn).Load<IReportStorageRegistrySubset3>();

            UpgradeSubsetReportListIfNeeded(reportStorageRegistrySubset);

            return reportStorageRegistrySubset;
        }

        private static void UpgradeSubsetReportListIfNeeded(IReportStorageRegistrySubset3 originalSubset)
        {
            // ToList materialises the upgraded descriptors before the collection is replaced;
            // without it, the lazy Select would read Reports while ReplaceContentWithRange changes
            // it.
            List<ReportDescriptor2> actualReports =
                originalSubset.Reports.Select(ReportDescriptorHelper.UpgradeReportUtcTime).ToList();

            originalSubset.Reports.ReplaceContentWithRange(actualReports);
        }

        private static GeneratedReportViewModel[] GetSelectedReports(object commandParameter)
        {
            // The command parameter must be an enumerable selection; a null or non-enumerable
            // parameter raises InvalidOperationException, and an item that is not a
            // GeneratedReportViewModel makes Cast throw when ToArray enumerates it.
            IEnumerable commandParameters =
                    Guard.GetNotNull(
                        commandParameter as IEnumerable,
                        () => new InvalidOperationException());

            return commandParameters.Cast<GeneratedReportViewModel>().ToArray();
        }

        private void SaveReport(GeneratedReportViewModel reportViewModel)
        {
            // The proposed name is the report name with its local generation timestamp, plus the
            // report extension.
            string proposedFileName =
                ReportFileNameBuilder.BuildFileName(
                    CreateReportName(reportViewModel),
                    _arguments.ResourceProvider.GetString_ReportExtension());

            // The chosen path arrives through the callback, and the file is written only when that
            // callback is invoked.
            _arguments.SaveFilePathRequester.RequestFilePath(
                proposedFileName,
                _filter,
                delegate(string filePath)
                    {
                        SaveReport(reportViewModel, filePath);
                    });
        }

        private string CreateReportName(GeneratedReportViewModel reportViewModel)
        {
            return
                ReportFileNameBuilder.BuildReportNameWithTimeStamp(
                    reportViewModel.Name,
                    GetLocalReportGenerationTime(reportViewModel),
                    _arguments.FormatProvider);
        }

        /// <summary>
        /// Converts the UTC generation time to local time; the result is used both for presenting
        /// the report and for the save file name.
        /// </summary>
        private DateTime GetLocalReportGenerationTime(GeneratedReportViewModel reportViewModel)
        {
            return
                _arguments.CurrentTimeProvider.ToLocalTime(
                    reportViewModel.ReportDescriptor.UtcGenerationTime);
        }

        private void DeleteReportsWithConfirmation(GeneratedReportViewModel[] reportViewModels)
        {

            // DeleteReports runs only from the confirmation callback, on the whole selection
            // captured here.
            _arguments.ConfirmationRequester.RequestConfirmation(
                _arguments.ResourceProvider.GetString_Report_DeleteConfiguration(),
                () => DeleteReports(reportViewModels));
        }
    }
}
