// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.Schedule.*, Enterprise.Configuration.Subsets.Scheduling): the schedule editor over a schedule model.
using System;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Scheduling;
using Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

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
        Manually = 8,
        Weekly = 16,
        Periodical = 32
    }

    public interface IScheduleModel
    {
        event Action ScheduleTypeChanged;

        ScheduleTypes ScheduleType { get; set; }

        ScheduleTypes AllowedScheduleTypes { get; }

        IEveryDaySchedule EveryDaySchedule { get; }

        IWeeklySchedule WeeklySchedule { get; }

        IMonthlySchedule MonthlySchedule { get; }

        IDaysOfWeekSchedule DaysOfWeekSchedule { get; }

        IPeriodicalScheduleSubset PeriodicalSchedule { get; }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.Controls.Schedule.ViewModel
{
    public sealed class ScheduleViewModel : ViewModelBase
    {
        private IScheduleModel _model;

        public ScheduleViewModel(IResourceProvider resourceProvider)
        {
        }

        public IScheduleModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                _model.ScheduleTypeChanged += OnPropertiesChanged;
                OnPropertiesChanged();
            }
        }

        public ScheduleTypes ScheduleType
        {
            get { return _model.ScheduleType; }
            set
            {
                _model.ScheduleType = value;
                OnPropertiesChanged();
            }
        }
    }
}
