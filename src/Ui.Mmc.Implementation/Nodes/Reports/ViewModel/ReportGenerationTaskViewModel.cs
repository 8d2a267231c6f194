/*
 * Holds the display strings for one scheduled report task row, already localized and formatted,
 * together with the server the task belongs to and the raw settings that the list view model uses
 * to edit, delete and launch it.
 */
namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    using global::Configuration.SecurityForExchange.Statistics;

    /// <summary>
    /// All properties have private setters and are set only in the constructor. A settings change
    /// appears only when RefreshTaskList builds new instances.
    /// </summary>
    public sealed class ReportGenerationTaskViewModel
    {
        public ReportGenerationTaskViewModel(string name, string reportType, string reportArea, string detalization, string schedule,
            string nextLaunchDate, string modificationTime, string launchAutomatically, string reportGeneratingServer, IRenviliaReportGenerationTaskScheduleSettings taskSettings)
        {
            Name = name;
            ReportType = reportType;
            ReportArea = reportArea;
            Detalization = detalization;
            Schedule = schedule;
            NextLaunchDate = nextLaunchDate;
            ModificationTime = modificationTime;
            LaunchAutomatically = launchAutomatically;
            ReportGeneratingServer = reportGeneratingServer;
            TaskSettings = taskSettings;
        }

        public string Name { get; private set; }

        public string ReportType { get; private set; }

        public string ReportArea { get; private set; }

        public string Detalization { get; private set; }

        public string Schedule { get; private set; }

        public string NextLaunchDate { get; private set; }

        public string ModificationTime { get; private set; }

        public string LaunchAutomatically { get; private set; }

        /// <summary>
        /// The identifier of the server whose task list holds these settings; it picks the
        /// configuration manager and the service provider for that task.
        /// </summary>
        public string ReportGeneratingServer { get; private set; }

        /// <summary>
        /// The raw settings; their Id identifies the task when it is edited, deleted or run.
        /// </summary>
        public IRenviliaReportGenerationTaskScheduleSettings TaskSettings { get; private set; }
    }
}
