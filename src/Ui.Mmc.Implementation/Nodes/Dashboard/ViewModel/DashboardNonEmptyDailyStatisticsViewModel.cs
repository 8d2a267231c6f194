/*
 * Adds nothing to its base class. The constructor passes the verdict statistics, the date text and
 * the bar describer straight through.
 */
using Common.Dashboard;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
	public class DashboardNonEmptyDailyStatisticsViewModel : DashboardDailyStatisticsViewModel
	{
		public DashboardNonEmptyDailyStatisticsViewModel(VerdictStatistics verdictStatistics, string date, IVerdictBarsDescriber verdictBarsDescriber)
			: base(verdictStatistics, date, verdictBarsDescriber)
		{}
	}
}
