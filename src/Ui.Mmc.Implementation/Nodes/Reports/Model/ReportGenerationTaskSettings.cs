/*
 * Wraps a schedule settings object so it can carry extra UI state. Every interface property reads
 * and writes straight through to the wrapped Settings, so a change made through the wrapper is a
 * change to that object. Only ServerIdentifier and IsNew are stored on the wrapper itself.
 */
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Notifications;
using Enterprise.Configuration.Subsets.Statistics;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public class ReportGenerationTaskSettings : IRenviliaReportGenerationTaskScheduleSettings
    {
        public ReportGenerationTaskSettings(IRenviliaReportGenerationTaskScheduleSettings settings)
        {
            AdvancedGuard.CheckValuesNotNull(settings);
            this.Settings = settings;
        }

        /// <summary>
        /// Used when the task is tied to a particular server; the one-argument constructor leaves
        /// ServerIdentifier null.
        /// </summary>
        public ReportGenerationTaskSettings(IRenviliaReportGenerationTaskScheduleSettings settings, string serverIdentifier) : this(settings)
        {
            AdvancedGuard.CheckValuesNotNull(serverIdentifier);
            ServerIdentifier = serverIdentifier;
        }        
                
        /// <summary>
        /// The getter is marked NullIsOk because instances built with the one-argument constructor
        /// have no server.
        /// </summary>
        public string ServerIdentifier { [NullIsOk] get; set; }

        public string Name
        {
            get { return Settings.Name; }
            set { Settings.Name = value; }
        }

        public IReportGenerationTaskScheduleSettings ReportGenerationTaskScheduleSettings
        {
            get { return Settings.ReportGenerationTaskScheduleSettings; }
            set { Settings.ReportGenerationTaskScheduleSettings = value; }
        }

        public IEmailSendingSettings EmailSendingSettings
        {
            get { return Settings.EmailSendingSettings; }
            set { Settings.EmailSendingSettings = value; }
        }

        public bool IsEnabled
        {
            get { return Settings.IsEnabled; }
            set { Settings.IsEnabled = value; }
        }

        public string Id
        {
            get { return Settings.Id; }
            set { Settings.Id = value; }
        }

        public ReportArea ReportArea
        {
            get { return Settings.ReportArea; }
            set { Settings.ReportArea = value; }
        }

        public ReportDetalization ReportDetalization
        {
            get { return Settings.ReportDetalization; }
            set { Settings.ReportDetalization = value; }
        }

        public ReportType ReportType
        {
            get { return Settings.ReportType; }
            set { Settings.ReportType = value; }
        }

        /// <summary>
        /// Holds the same object passed to the constructor; the private setter keeps the wrapper
        /// from switching targets.
        /// </summary>
        public IRenviliaReportGenerationTaskScheduleSettings Settings { get; private set; }

        /// <summary>
        /// Set to true by ReportGenerationTaskSettingsFactory.Create for tasks it has just made; as
        /// an internal member, only this assembly can change it.
        /// </summary>
        internal bool IsNew { get; set; }
    }
}
