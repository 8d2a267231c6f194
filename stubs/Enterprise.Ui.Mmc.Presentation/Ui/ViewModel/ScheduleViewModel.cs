// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): edits when a scheduled task runs.
using System;
using Enterprise.Configuration.Subsets.Statistics;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class ScheduleViewModel : ViewModelBase
    {
        private readonly IReportGenerationTaskScheduleSettings _settings;

        public ScheduleViewModel(IReportGenerationTaskScheduleSettings settings, bool isDailyAllowed, bool isStartTimeHidden)
        {
            _settings = settings;
        }

        public ReportGenerationTaskScheduleType ScheduleType
        {
            get { return _settings.ScheduleType; }
            set { _settings.ScheduleType = value; }
        }

        public TimeSpan StartTime
        {
            get { return _settings.StartTime; }
            set { _settings.StartTime = value; }
        }

        public void SetDayOfWeek(DayOfWeek day, bool isSpecified)
        {
            _settings.WeeklySchedule.SpecifiedDaysOfWeek.Remove(day);
            if (isSpecified)
            {
                _settings.WeeklySchedule.SpecifiedDaysOfWeek.Add(day);
            }
        }
    }
}
