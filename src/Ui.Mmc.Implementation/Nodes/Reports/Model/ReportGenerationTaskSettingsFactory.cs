/*
 * Builds a new report generation task with its starting values. Create asks the object creator for
 * a default settings object and wraps it. It then fills in identity, report kind, a localized name
 * and schedule defaults, and every task it returns is marked as new.
 */
using System;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common;
using Enterprise.Configuration;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public class ReportGenerationTaskSettingsFactory
    {
        private readonly IObjectCreator _objectCreator;
        private readonly ICurrentTimeProvider _currentTimeProvider;
        private readonly IResourceProvider _resourceProvider;

        public ReportGenerationTaskSettingsFactory(IObjectCreator objectCreator, ICurrentTimeProvider currentTimeProvider, IResourceProvider resourceProvider)
        {
            AdvancedGuard.CheckValuesNotNull(objectCreator, currentTimeProvider, resourceProvider);
            _objectCreator = objectCreator;
            _currentTimeProvider = currentTimeProvider;
            _resourceProvider = resourceProvider;
        }

        public ReportGenerationTaskSettings Create()
        {
            var settings = _objectCreator.CreateObjectWithDefaultValues<IRenviliaReportGenerationTaskScheduleSettings>();

            // A fresh GUID on each call keeps Ids distinct between tasks created here.
            var result = new ReportGenerationTaskSettings(settings)
                             {
                Id = Guid.NewGuid().ToString(), 
                ReportType = ReportType.General, 
                ReportDetalization = ReportDetalization.Summary, 
                Name = _resourceProvider.GetString_Report_DefaultTaskName(),
                                 IsNew = true
            };
            
            // These steps reach nested objects of the default settings through the wrapper. They
            // rely on CreateObjectWithDefaultValues having filled
            // ReportGenerationTaskScheduleSettings, WeeklySchedule and EmailSendingSettings,
            // because a null there would throw here. Each new task starts with Monday selected in
            // its weekly schedule.
            result.ReportGenerationTaskScheduleSettings.WeeklySchedule.SpecifiedDaysOfWeek.Add(DayOfWeek.Monday);
            // The modification time is stamped in UTC at creation.
            result.ReportGenerationTaskScheduleSettings.ModificationTime = _currentTimeProvider.GetCurrentUtcTime();
            result.EmailSendingSettings.SendToAdministrator = false;

            return result;
        }
    }
}
