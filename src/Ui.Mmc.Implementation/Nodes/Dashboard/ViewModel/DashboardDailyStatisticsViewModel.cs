/*
 * Converts one day's verdict counts into bar heights for the dashboard chart, using a describer
 * that maps a count to a height and supplies the chart ceiling. Concrete subclasses supply the
 * statistics and the date label.
 */
using Enterprise.Common.Aop;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;
using Common.Dashboard;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
   public abstract class DashboardDailyStatisticsViewModel
    {
        protected DashboardDailyStatisticsViewModel(VerdictStatistics verdictStatistics, [NotEmpty]string date, IVerdictBarsDescriber verdictBarsDescriber)
        {
            // Computed before the zero check so that every day, even an empty one, gets its
            // headroom; for example, with Ceiling 100 and a total bar height of 40, the value is
            // 60.
            SpaceToMaximumDailyTotal = verdictBarsDescriber.Ceiling - verdictBarsDescriber.GetBarHeight(verdictStatistics.Total);
            Date = date;

            // With a zero total, the five category heights stay at their default 0.0 and the
            // describer is not asked for them.
            if (verdictStatistics.Total == 0)
                return;

            Bad = verdictBarsDescriber.GetBarHeight(verdictStatistics.Bad);
            OptionalBad = verdictBarsDescriber.GetBarHeight(verdictStatistics.OptionalBad);
            Unchecked = verdictBarsDescriber.GetBarHeight(verdictStatistics.Unchecked);
            Good = verdictBarsDescriber.GetBarHeight(verdictStatistics.Good);
            Other = verdictBarsDescriber.GetBarHeight(verdictStatistics.Other);
        }

        public double Bad { get; private set; }
        public double OptionalBad { get; private set; }
        public double Unchecked { get; private set; }
        public double Good { get; private set; }
        public double Other { get; private set; }
        public double SpaceToMaximumDailyTotal { get; private set; }
        public string Date { get; private set; }  
    }
}
