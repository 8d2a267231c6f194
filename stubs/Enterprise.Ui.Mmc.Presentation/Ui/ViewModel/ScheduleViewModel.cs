// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): edits when a scheduled task runs, over a task's schedule settings or a schedule model.
using System;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Statistics;
using Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public class ScheduleViewModel : ViewModelBase
    {
        private readonly IReportGenerationTaskScheduleSettings _settings;
        private IScheduleModel _model;

        public ScheduleViewModel(IResourceProvider resourceProvider)
        {
        }

        public ScheduleViewModel(IReportGenerationTaskScheduleSettings settings, bool isDailyAllowed, bool isStartTimeHidden)
        {
            _settings = settings;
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

        public TimeSpan StartTime
        {
            get { return _settings.StartTime; }
            set { _settings.StartTime = value; }
        }
    }
}
