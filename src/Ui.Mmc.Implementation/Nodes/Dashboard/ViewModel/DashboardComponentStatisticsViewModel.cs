/*
 * Turns an array of per-day verdict statistics for one product component into read-only display
 * text. The constructor stores the labels and the component state. It then sums every day into one
 * overall tally, which becomes "count (percent%)" strings. Finally it builds diagram levels from
 * each day's total and one daily view model per day, sorted by date. All text and collection
 * properties are set only during construction. Installed and Running are worked out from the
 * stored state on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Dashboard;
using Enterprise.Common;
using Enterprise.Common.Aop;
using Enterprise.Common.ExtensionAlgorithms;
using Enterprise.Ui.Mmc.Common.Dashboard.ViewModel;
using Enterprise.Ui.Mmc.Presentation;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
    public class DashboardComponentStatisticsViewModel
    {
        #region data members

        /// <summary>
        /// Used only by Installed and Running; no other member reads it.
        /// </summary>
        readonly ProductComponentState _state;

        #endregion

        #region ctor

        public DashboardComponentStatisticsViewModel([NotEmpty] string name,
            ProductComponentState state,
            [NotEmpty] string totalCountName,
            [NotEmpty] string badName,
            [NotEmpty] string goodName,
            DatedVerdictStatistics[] componentStatistics,
            DateTimeFormatInfo dateTimeFormatInfo,
            bool isOptionalBadVerdictUsed = false,
            string optionalBadName = "")
        {
            _state = state;
            TotalCountName = totalCountName;
            Name = name;
            BadName = badName;
            IsOptionalBadVerdictUsed = isOptionalBadVerdictUsed;
            OptionalBadName = optionalBadName;
            GoodName = goodName;

            // componentStatistics must not be null, because Enumerable.Any in
            // CalculateOverallStatistics throws on a null source. The overall and daily passes
            // read the same array independently.
            PropagateOverallStatistics(CalculateOverallStatistics(componentStatistics));
            PropagateDailyStatistics(componentStatistics, dateTimeFormatInfo);
        }

        #endregion

        #region private consts

        /// <summary>
        /// Shown for every category when the total is zero, and for any single category whose count
        /// is zero. A zero count therefore never shows a non-zero percentage, even after the
        /// percentages are adjusted.
        /// </summary>
        const string ZeroPercentageText = "0 (0%)";

        #endregion

        #region public properties

        public string Name { get; }

        /// <summary>
        /// Enabled, NotConfigured and Disabled count as installed. Any other state value reads as
        /// not installed, and only Enabled counts as running.
        /// </summary>
        public bool Installed
        {
            get
            {
                return _state == ProductComponentState.Enabled ||
                       _state == ProductComponentState.NotConfigured ||
                       _state == ProductComponentState.Disabled;
            }
        }

        public bool Running
        {
            get
            {
                return _state == ProductComponentState.Enabled;
            }
        }

        public string TotalCountName { get; }

        public string TotalCount { get; private set; }

        public string BadName { get; }

        public string BadCountAndPercentage { get; private set; }

        public bool IsOptionalBadVerdictUsed { get; }

        public string OptionalBadName { get; }

        public string OptionalBadCountAndPercentage { get; private set; }

        public string GoodName { get; }

        public string GoodCountAndPercentage { get; private set; }

        public string UncheckedCountAndPercentage { get; private set; }

        public string OtherCountAndPercentage { get; private set; }

        public ICollection<DashboardDailyStatisticsViewModel> LastWeekStatistics { get; private set; }

        public DashboardDiagramLevelsViewModel DiagramLevels { get; private set; }

        #endregion

        #region private methods

        /// <summary>
        /// Sums each field across all days with an unseeded Aggregate. That overload throws on an
        /// empty sequence, which is why the Any guard returns a default VerdictStatistics instead.
        /// Example: two days with Total 10 and 5 give an overall Total of 15.
        /// </summary>
        static VerdictStatistics CalculateOverallStatistics(DatedVerdictStatistics[] componentStatistics)
        {
            if (!componentStatistics.Any())
                return new VerdictStatistics();

            return new VerdictStatistics(componentStatistics.Select(item => item.Statistics.Total).Aggregate((accumulator, item) => accumulator + item),
                componentStatistics.Select(item => item.Statistics.Bad).Aggregate((accumulator, item) => accumulator + item),
                componentStatistics.Select(item => item.Statistics.OptionalBad).Aggregate((accumulator, item) => accumulator + item),
                componentStatistics.Select(item => item.Statistics.Good).Aggregate((accumulator, item) => accumulator + item),
                componentStatistics.Select(item => item.Statistics.Unchecked).Aggregate((accumulator, item) => accumulator + item));
        }

        void PropagateOverallStatistics(VerdictStatistics verdictStatistics)
        {
            // The custom format "#,#" renders zero as an empty string, so zero is special-cased to
            // "0".
            TotalCount = verdictStatistics.Total != 0 ? verdictStatistics.Total.ToString("#,#") : "0";

            if (verdictStatistics.Total == 0)
            {
                BadCountAndPercentage = ZeroPercentageText;
                OptionalBadCountAndPercentage = ZeroPercentageText;
                GoodCountAndPercentage = ZeroPercentageText;
                UncheckedCountAndPercentage = ZeroPercentageText;
                OtherCountAndPercentage = ZeroPercentageText;
            }
            else
            {
                // Each share is rounded on its own with Math.Round, which rounds midpoints to
                // even. Example: Bad 1 of Total 3 gives 33.33, then 33. Rounded shares may not add
                // up to 100, which is why the next step adjusts them.
                var badPercentage = (int)Math.Round(100.0 * verdictStatistics.Bad / verdictStatistics.Total);
                var optionalBadPercentage = (int)Math.Round(100.0 * verdictStatistics.OptionalBad / verdictStatistics.Total);
                var uncheckedPercentage = (int)Math.Round(100.0 * verdictStatistics.Unchecked / verdictStatistics.Total);
                var goodPercentage = (int)Math.Round(100.0 * verdictStatistics.Good / verdictStatistics.Total);
                var otherPercentage = (int)Math.Round(100.0 * verdictStatistics.Other / verdictStatistics.Total);

                // The adjusted array is written back by position through the five setter lambdas.
                // The array order (bad, optionalBad, good, unchecked, other) must match the lambda
                // order, or values land in the wrong category.
                MultipleAlgorithm.GetMultiple(StatisticsUtils.AdjustPercentagesToGiveExactlyOneHundredTotal(new[] { badPercentage, optionalBadPercentage, goodPercentage, uncheckedPercentage, otherPercentage }), value => badPercentage = value, value => optionalBadPercentage = value, value => goodPercentage = value, value => uncheckedPercentage = value, value => otherPercentage = value);

                BadCountAndPercentage = FormatCountAndPercentage(verdictStatistics.Bad, badPercentage);
                OptionalBadCountAndPercentage = FormatCountAndPercentage(verdictStatistics.OptionalBad, optionalBadPercentage);
                GoodCountAndPercentage = FormatCountAndPercentage(verdictStatistics.Good, goodPercentage);
                UncheckedCountAndPercentage = FormatCountAndPercentage(verdictStatistics.Unchecked, uncheckedPercentage);
                OtherCountAndPercentage = FormatCountAndPercentage(verdictStatistics.Other, otherPercentage);
            }
        }

        static string FormatCountAndPercentage(ulong count, int percentage)
        {
            // Example: count 1234 and percentage 12 give "1,234 (12%)" under a culture that uses a
            // comma as the group separator. Both count and separator follow the current culture.
            return count == 0 ? ZeroPercentageText : string.Format("{0} ({1}%)", count.ToString("#,#"), percentage);
        }

        void PropagateDailyStatistics(DatedVerdictStatistics[] dailyStatistics, DateTimeFormatInfo dateTimeFormatInfo)
        {
            // Each day contributes a one-element array holding its Total. DiagramLevels must exist
            // before the next line, because it is passed to every daily view model as the bar
            // describer.
            DiagramLevels = new DashboardDiagramLevelsViewModel(dailyStatistics.Select(item => new[] { item.Statistics.Total }), 100.0);
            LastWeekStatistics = CreateDailyStatistics(dailyStatistics, dateTimeFormatInfo, DiagramLevels).ToList();
        }

        static IEnumerable<DashboardDailyStatisticsViewModel> CreateDailyStatistics(IEnumerable<DatedVerdictStatistics> dailyStatistics, DateTimeFormatInfo dateTimeFormatInfo, IVerdictBarsDescriber verdictBarsDescriber)
        {
            // Days are sorted by Date whatever the input order. The caller's ToList runs this
            // query once, so each daily view model is created only once.
            return dailyStatistics.OrderBy(item => item.Date)
                .Select(item => CreateDailyStatisticsViewModel(item, dateTimeFormatInfo, verdictBarsDescriber));
        }

        static DashboardDailyStatisticsViewModel CreateDailyStatisticsViewModel(DatedVerdictStatistics item, DateTimeFormatInfo dateTimeFormatInfo, IVerdictBarsDescriber verdictBarsDescriber)
        {
            var title = item.Date.ToShortDateWithoutYearString(dateTimeFormatInfo);

            // A day with no objects gets the empty variant, which receives no statistics.
            if (item.Statistics.Total == 0)
                return new DashboardEmptyDailyStatisticsViewModel(title, verdictBarsDescriber);

            return new DashboardNonEmptyDailyStatisticsViewModel(item.Statistics, title, verdictBarsDescriber);
        }

        #endregion
    }
}
