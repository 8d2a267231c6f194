// Stand-in for the maker's WPF helpers (Enterprise.Ui.Mmc.Common.Dashboard.ViewModel): the bar heights of the dashboard's daily statistics, and percentages that add up to one hundred.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Ui.Mmc.Common.Dashboard.ViewModel
{
    public interface IVerdictBarsDescriber
    {
        double Ceiling { get; }

        double GetBarHeight(ulong count);
    }

    public sealed class DashboardDiagramLevelsViewModel : IVerdictBarsDescriber
    {
        private readonly double _height;

        public DashboardDiagramLevelsViewModel(IEnumerable<ulong[]> dailyCounts, double height)
        {
            _height = height;
            Ceiling = dailyCounts.Select(counts => (double)counts.Aggregate(0UL, (sum, count) => sum + count)).DefaultIfEmpty(0).Max();
        }

        public double Ceiling { get; private set; }

        public double GetBarHeight(ulong count)
        {
            return Ceiling == 0 ? 0 : _height * count / Ceiling;
        }
    }

    public static class StatisticsUtils
    {
        public static int[] AdjustPercentagesToGiveExactlyOneHundredTotal(int[] percentages)
        {
            var adjusted = (int[])percentages.Clone();
            var difference = 100 - adjusted.Sum();
            if (adjusted.All(percentage => percentage == 0))
            {
                return adjusted;
            }
            while (difference != 0)
            {
                var step = Math.Sign(difference);
                var index = Array.IndexOf(adjusted, adjusted.Where(percentage => step > 0 || percentage > 0).Max());
                adjusted[index] += step;
                difference -= step;
            }
            return adjusted;
        }
    }
}
