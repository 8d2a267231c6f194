// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model, Enterprise.Configuration.Subsets.Scheduling): the schedule model a schedule editor shows.
using System;
using Enterprise.Configuration.Subsets.Scheduling;

namespace Enterprise.Configuration.Subsets.Scheduling
{
    public interface IEveryDaySchedule
    {
    }

    public interface IWeeklySchedule
    {
    }

    public interface IMonthlySchedule
    {
    }

    public interface IDaysOfWeekSchedule
    {
    }

    public interface IPeriodicalScheduleSubset
    {
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model
{
    [Flags]
    public enum ScheduleTypes
    {
        EveryDay = 1,
        DaysOfWeek = 2,
        Monthly = 4,
        Manually = 8
    }

    public interface IScheduleModel
    {
        event Action ScheduleTypeChanged;

        ScheduleTypes ScheduleType { get; set; }

        IWeeklySchedule WeeklySchedule { get; }
    }
}
