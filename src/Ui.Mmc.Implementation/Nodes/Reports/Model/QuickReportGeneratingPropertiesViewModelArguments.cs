/*
 * Bundles the view models and services that a quick report generating properties view model needs,
 * so they travel as one constructor argument. All five values are passed to
 * AdvancedGuard.CheckValuesNotNull before any is stored. Their setters are private, so the set
 * cannot be changed from outside after construction.
 */
using Common.Statistics;
using Enterprise.Common;
using Ui.Mmc.Implementation.Configuration;
using Ui.Mmc.Implementation.Nodes.Reports.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public class QuickReportGeneratingPropertiesViewModelArguments
    {
        public QuickReportGeneratingPropertiesViewModelArguments(ReportTypeAndDetalizationViewModel reportTypeAndDetalization,
            ReportGeneratingTimeFrameViewModel reportGeneratingTimeFrame,
            IReportFullNameGenerator reportFullNameGenerator,
            ProfileCentralizationViewModel profileCentralization, ICurrentTimeProvider currentTimeProvider)
        {
            // One call checks all five values, and the assignments run only after it, so a failing
            // check leaves no half-filled instance.
            AdvancedGuard.CheckValuesNotNull(reportTypeAndDetalization, reportGeneratingTimeFrame, reportFullNameGenerator, profileCentralization, currentTimeProvider);
            ReportTypeAndDetalization = reportTypeAndDetalization;
            ReportGeneratingTimeFrame = reportGeneratingTimeFrame;
            ReportFullNameGenerator = reportFullNameGenerator;
            ProfileCentralization = profileCentralization;
            CurrentTimeProvider = currentTimeProvider;
        }

        public ReportTypeAndDetalizationViewModel ReportTypeAndDetalization { get; private set; }

        public ReportGeneratingTimeFrameViewModel ReportGeneratingTimeFrame { get; private set; }

        public IReportFullNameGenerator ReportFullNameGenerator { get; private set; }

        public ProfileCentralizationViewModel ProfileCentralization { get; private set; }

        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }
    }
}
