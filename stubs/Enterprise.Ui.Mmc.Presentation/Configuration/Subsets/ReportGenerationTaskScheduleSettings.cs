// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Statistics): the schedule of a report task.
using System;
using System.Collections.Generic;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Notifications;

namespace Enterprise.Configuration.Subsets.Statistics
{
    public enum ReportGenerationTaskScheduleType
    {
        [LocalizedResource("Report_ScheduleDaily")]
        Daily,
        [LocalizedResource("Report_ScheduleWeekly")]
        Weekly
    }

    public interface IWeeklySchedule
    {
        IList<DayOfWeek> SpecifiedDaysOfWeek { get; }
    }

    public interface IReportGenerationTaskScheduleSettings
    {
        ReportGenerationTaskScheduleType ScheduleType { get; set; }

        TimeSpan StartTime { get; set; }

        IWeeklySchedule WeeklySchedule { get; set; }

        DateTime ModificationTime { get; set; }
    }

    public interface IReportGenerationTaskSettingsBase
    {
        bool IsEnabled { get; set; }

        IReportGenerationTaskScheduleSettings ReportGenerationTaskScheduleSettings { get; set; }

        IEmailSendingSettings EmailSendingSettings { get; set; }
    }
}
