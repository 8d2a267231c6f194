/*
 * Pairs quick report settings with the name of the server the report is generated for.
 */
using Common.Statistics;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Nodes.Reports.Model
{
    public class ReportGeneratingProperties
    {
        public ReportGeneratingProperties(QuickReportSettings reportSettings, string serverName)
        {
            // Only serverName is validated; reportSettings is stored as given.
            Guard.CheckNotEmpty("serverName", serverName);

            ReportSettings = reportSettings;
            ServerName = serverName;
        }

        public QuickReportSettings ReportSettings { get; private set; }

        public string ServerName { get; private set; }
    }
}
