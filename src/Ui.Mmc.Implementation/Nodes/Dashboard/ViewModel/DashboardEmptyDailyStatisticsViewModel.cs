/*
 * Represents a day without data by giving the base a freshly constructed VerdictStatistics, so the
 * day's bars come from that object's default counts.
 */
using Common.Dashboard;

using Enterprise.Common;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public class DashboardEmptyDailyStatisticsViewModel : DashboardDailyStatisticsViewModel
    {
        public DashboardEmptyDailyStatisticsViewModel(string date, IVerdictBarsDescriber verdictBarsDescriber)
            : base(new VerdictStatistics(), date, verdictBarsDescriber)
        {
        }
    }
}
