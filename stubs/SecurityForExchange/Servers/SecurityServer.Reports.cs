// Stand-in for the product's service on one mail server: its statistics, the reports it builds from them and keeps, its report tasks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Common.Dashboard;
using Common.Statistics;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Configuration.Subsets.Statistics;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer : IReportGenerator, IReportBrowser, IReportGenerationTaskRunner
    {
        private static readonly string[] StatisticsComponents = { "AntivirusEws", "AntivirusTransport", "Antispam" };

        private readonly Dictionary<string, SortedDictionary<DateTime, VerdictStatistics>> _statistics = StatisticsComponents.ToDictionary(component => component, component => new SortedDictionary<DateTime, VerdictStatistics>(), StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _reportBodies = new Dictionary<string, string>();

        public TimeZoneInfo TimeZone { get; } = TimeZoneInfo.Local;

        public void RecordStatistics(string componentId, DateTime day, VerdictStatistics statistics)
        {
            lock (_statistics)
            {
                _statistics[componentId][day.Date] = statistics;
            }
        }

        private DatedVerdictStatistics[] GetStatistics(string componentId, DateTime from, DateTime to)
        {
            lock (_statistics)
            {
                return _statistics[componentId].Where(day => day.Key >= from.Date && day.Key <= to.Date).Select(day => new DatedVerdictStatistics(day.Key, day.Value)).ToArray();
            }
        }

        public string Build(QuickReportSettings settings)
        {
            var components = settings.ReportType == ReportType.General ? StatisticsComponents : new[] { settings.ReportType.ToString() };
            var body = new XElement("Report",
                new XAttribute("name", settings.Name),
                new XAttribute("server", Name),
                new XAttribute("type", settings.ReportType),
                new XAttribute("detalization", settings.Detalization),
                new XAttribute("area", settings.ReportArea),
                new XAttribute("from", settings.From.Date.ToString("yyyy-MM-dd")),
                new XAttribute("to", settings.To.Date.ToString("yyyy-MM-dd")),
                components.Select(component =>
                {
                    var days = GetStatistics(component, settings.From, settings.To);
                    var element = Describe(new XElement("Component", new XAttribute("id", component)), new VerdictStatistics(
                        Sum(days, day => day.Total), Sum(days, day => day.Bad), Sum(days, day => day.OptionalBad), Sum(days, day => day.Good), Sum(days, day => day.Unchecked)));
                    if (settings.Detalization == ReportDetalization.Compact)
                    {
                        element.Add(days.Select(day => Describe(new XElement("Day", new XAttribute("date", day.Date.ToString("yyyy-MM-dd"))), day.Statistics)));
                    }
                    return element;
                })).ToString();
            var descriptor = new ReportDescriptor2
            {
                Id = Guid.NewGuid().ToString(),
                Name = settings.Name,
                Type = settings.ReportType,
                Detalization = settings.Detalization,
                UtcGenerationTime = DateTime.UtcNow,
                LocalFrameStartTime = settings.From.Date,
                LocalFrameEndTime = settings.To.Date.AddDays(1),
                UtcOffsetTicks = settings.UtcOffsetTicks,
                DataSource = Name
            };
            lock (_reportBodies)
            {
                _reportBodies[descriptor.Id] = body;
                var registry = GetSubset<IReportStorageRegistrySubset3>();
                registry.Reports.Add(descriptor);
                SetSubset(registry);
            }
            return body;
        }

        public string GetReportBody(string reportId)
        {
            lock (_reportBodies)
            {
                string body;
                if (!_reportBodies.TryGetValue(reportId, out body))
                {
                    throw new KeyNotFoundException("There is no report " + reportId + " on " + Name + ".");
                }
                return body;
            }
        }

        public void Remove(string reportId)
        {
            lock (_reportBodies)
            {
                GetReportBody(reportId);
                _reportBodies.Remove(reportId);
                var registry = GetSubset<IReportStorageRegistrySubset3>();
                registry.Reports.Remove(registry.Reports.Single(report => report.Id == reportId));
                SetSubset(registry);
            }
        }

        public string Run(string taskId)
        {
            var serverIdentifier = ActiveDirectory.Current.Load<IServerProductInstallationList3>().GetServerByIdentifier(Name).ServerIdentifier;
            var task = ActiveDirectory.Current.Load<IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset>().GetServerTaskListSubset(serverIdentifier, _creator).Items
                .Single(item => item.Id == taskId);
            var today = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone).Date;
            var days = task.ReportGenerationTaskScheduleSettings.ScheduleType == ReportGenerationTaskScheduleType.Daily ? 1 : 7;
            return Build(new QuickReportSettings(task.Name, task.ReportType, task.ReportDetalization, today.AddDays(-days), today.AddDays(-1), TimeZone.GetUtcOffset(DateTime.UtcNow).Ticks, task.ReportArea));
        }

        private static ulong Sum(IEnumerable<DatedVerdictStatistics> days, Func<VerdictStatistics, ulong> count)
        {
            return days.Aggregate(0UL, (sum, day) => sum + count(day.Statistics));
        }

        private static XElement Describe(XElement element, VerdictStatistics statistics)
        {
            element.Add(new XAttribute("total", statistics.Total), new XAttribute("bad", statistics.Bad), new XAttribute("optionalBad", statistics.OptionalBad),
                new XAttribute("good", statistics.Good), new XAttribute("unchecked", statistics.Unchecked));
            return element;
        }
    }
}
