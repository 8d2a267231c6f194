/*
 * Backs the reports node view. It exposes the task list and the generated report list taken from
 * the arguments, and a command that generates a report on demand. The command asks the properties
 * requester for report settings. Once the settings arrive, it builds the report on the chosen
 * server, presents it, and then calls the reload action passed in.
 */
using Enterprise.Common;
using Enterprise.Common.Services;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Nodes.Reports.Model;
using System;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    public sealed class ReportsViewModel : ViewModelBase
    {
        private readonly ReportViewModelArguments _arguments;
        private readonly Action _reloadSubsets;

        public ReportsViewModel(ReportViewModelArguments arguments, Action reloadSubsets)
        {
            AdvancedGuard.CheckValuesNotNull(
                new
                    {
                        arguments, 
                        reloadSubsets
                    });

            ReportGenerationTasks = arguments.ReportGenerationTasks;
            GeneratedReports = arguments.GeneratedReports;

            _arguments = arguments;
            _reloadSubsets = reloadSubsets;

            GenerateReportCommand = new CommandSkeleton(GenerateReport);
        }

        public ReportGenerationTaskListViewModel ReportGenerationTasks { get; private set; }

        public GeneratedReportListViewModelBase GeneratedReports { get; private set; }

        public System.Windows.Input.ICommand GenerateReportCommand { get; private set; }

        public void GenerateReport(ReportGeneratingProperties properties)
        {
            // The generator is looked up on the server named in the chosen properties.
            Common.Statistics.IReportGenerator reportGenerator =
                _arguments.ServiceProviderFactory.GetProvider(properties.ServerName).GetService
                    <Common.Statistics.IReportGenerator>();

            // Build runs inside the lambda, so the report is produced when the presenter invokes
            // it.
            _arguments.ReportPresenter.TryPresentReport(
                () => new Enterprise.Statistics.Report(
                          properties.ReportSettings.Name,
                          reportGenerator.Build(properties.ReportSettings)));

            // Reloads the subsets once TryPresentReport has returned.
            _reloadSubsets();
        }

        private void GenerateReport()
        {
            // Passes the public overload as the callback, so generation starts only when the
            // requester supplies properties.
            _arguments.PropertiesRequester.Request(GenerateReport);
        }
    }
}
