/*
 * Groups the report presenter, the task list and generated report list view models, a properties
 * requester and the service provider factory into one argument for a report view model. All five
 * are checked by AdvancedGuard.CheckValuesNotNull before being stored, and none can be replaced
 * from outside afterwards.
 */
using Common.Services;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Presenters;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public class ReportViewModelArguments
    {
        public ReportViewModelArguments(IReportPresenter reportPresenter, ReportGenerationTaskListViewModel reportGenerationTasks, GeneratedReportListViewModelBase generatedReports, IEntityRequester<ReportGeneratingProperties> propertiesRequester, IProviderFactory serviceProviderFactory)
        {

            AdvancedGuard.CheckValuesNotNull(reportPresenter, reportGenerationTasks, generatedReports, propertiesRequester, serviceProviderFactory);

            ReportPresenter = reportPresenter;
            ReportGenerationTasks = reportGenerationTasks;
            GeneratedReports = generatedReports;
            PropertiesRequester = propertiesRequester;
            ServiceProviderFactory = serviceProviderFactory;
        }

        public IReportPresenter ReportPresenter { get; private set; }

        public ReportGenerationTaskListViewModel ReportGenerationTasks { get; private set; }

        public GeneratedReportListViewModelBase GeneratedReports { get; private set; }

        /// <summary>
        /// Yields ReportGeneratingProperties, the pair of server name and quick report settings
        /// defined in this folder.
        /// </summary>
        public IEntityRequester<ReportGeneratingProperties> PropertiesRequester { get; private set; }

        public IProviderFactory ServiceProviderFactory { get; private set; }
    }
}
