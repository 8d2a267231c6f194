// Stand-in for the maker's framework (Enterprise.Statistics.Reports): when a scheduled report task runs next, in the time of its server.
using System;
using System.Linq;
using Enterprise.Common;
using Enterprise.Common.Utilities;
using Enterprise.Configuration.Subsets.Statistics;

namespace Enterprise.Statistics.Reports
{
    public sealed class NextTimeCalculatorFactory
    {
        private readonly ICurrentTimeProvider _timeProvider;

        public NextTimeCalculatorFactory(ICurrentTimeProvider timeProvider)
        {
            _timeProvider = timeProvider;
        }

        public Func<DateTime> CreateNextTimeCalculator(IReportGenerationTaskSettingsBase taskSettings)
        {
            var schedule = taskSettings.ReportGenerationTaskScheduleSettings;
            return () =>
            {
                var now = _timeProvider.GetCurrentLocalTime();
                for (var day = 0; day <= 7; day++)
                {
                    var launch = now.Date.AddDays(day) + schedule.StartTime;
                    if (taskSettings.IsEnabled && launch > now && (schedule.ScheduleType == ReportGenerationTaskScheduleType.Daily || schedule.WeeklySchedule.SpecifiedDaysOfWeek.Contains(launch.DayOfWeek)))
                    {
                        return launch;
                    }
                }
                return DateTime.MaxValue;
            };
        }
    }

    public sealed class NextStartTimeModel
    {
        private readonly Func<DateTime> _nextTimeCalculator;
        private readonly CommonServices _commonServices;

        public NextStartTimeModel(ICurrentTimeProvider timeProvider, Func<DateTime> nextTimeCalculator, CommonServices commonServices)
        {
            _nextTimeCalculator = nextTimeCalculator;
            _commonServices = commonServices;
        }

        public string FormattedTime
        {
            get
            {
                var next = _nextTimeCalculator();
                return next == DateTime.MaxValue ? string.Empty : next.ToLongDateTime(_commonServices.FormatProvider);
            }
        }
    }
}
