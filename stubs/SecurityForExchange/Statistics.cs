// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.Statistics, Common.Statistics, Common.Logging): report types, report tasks, stored reports and the services that build and browse them.
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.GlobalStorage;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Statistics;

namespace Configuration.SecurityForExchange.Statistics
{
    public enum ReportType
    {
        [LocalizedResource("Report_TypeGeneral")]
        General,
        [LocalizedResource("Report_TypeAntispam")]
        Antispam,
        [LocalizedResource("Report_TypeAntivirusEws")]
        AntivirusEws,
        [LocalizedResource("Report_TypeAntivirusTransport")]
        AntivirusTransport
    }

    public enum ReportDetalization
    {
        [LocalizedResource("Report_DetalizationSummary")]
        Summary,
        [LocalizedResource("Report_DetalizationCompact")]
        Compact
    }

    public enum ReportArea
    {
        [LocalizedResource("Report_AreaServer")]
        Server,
        [LocalizedResource("Report_AreaProfile")]
        Profile
    }

    public interface IRenviliaReportGenerationTaskScheduleSettings : IReportGenerationTaskSettingsBase
    {
        string Name { get; set; }

        string Id { get; set; }

        ReportArea ReportArea { get; set; }

        ReportDetalization ReportDetalization { get; set; }

        ReportType ReportType { get; set; }
    }

    public interface IRenviliaReportGenerationTaskScheduleSettingsSubset : IIdentifiable
    {
        IList<IRenviliaReportGenerationTaskScheduleSettings> Items { get; }
    }

    public interface IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset : IGlobalListSubset<IRenviliaReportGenerationTaskScheduleSettingsSubset>
    {
    }

    public static class GlobalReportGenerationTaskScheduleSettingsExtensions
    {
        public static IRenviliaReportGenerationTaskScheduleSettingsSubset GetServerTaskListSubset(this IGlobalRenviliaReportGenerationTaskScheduleSettingsSubset subset, string serverId, IObjectCreator objectCreator)
        {
            var serverTasks = subset.LocalSubsets.FirstOrDefault(item => string.Equals(item.Id, serverId, StringComparison.OrdinalIgnoreCase));
            if (serverTasks == null)
            {
                serverTasks = objectCreator.CreateObject<IRenviliaReportGenerationTaskScheduleSettingsSubset>();
                serverTasks.Id = serverId;
                subset.LocalSubsets.Add(serverTasks);
            }
            return serverTasks;
        }
    }

    public sealed class ReportDescriptor2
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public ReportType Type { get; set; }

        public ReportDetalization Detalization { get; set; }

        public DateTime UtcGenerationTime { get; set; }

        public DateTime LocalFrameStartTime { get; set; }

        public DateTime LocalFrameEndTime { get; set; }

        public long UtcOffsetTicks { get; set; }

        public string DataSource { get; set; }
    }

    public interface IReportStorageRegistrySubset3
    {
        IList<ReportDescriptor2> Reports { get; }
    }

    public static class ReportDescriptorHelper
    {
        public static ReportDescriptor2 UpgradeReportUtcTime(ReportDescriptor2 report)
        {
            if (report.UtcGenerationTime.Kind != DateTimeKind.Utc)
            {
                report.UtcGenerationTime = DateTime.SpecifyKind(report.UtcGenerationTime, DateTimeKind.Utc);
            }
            return report;
        }
    }
}

namespace Common.Statistics
{
    public sealed class QuickReportSettings
    {
        public QuickReportSettings(string name, ReportType reportType, ReportDetalization detalization, DateTime from, DateTime to, long utcOffsetTicks, ReportArea reportArea)
        {
            Name = name;
            ReportType = reportType;
            Detalization = detalization;
            From = from;
            To = to;
            UtcOffsetTicks = utcOffsetTicks;
            ReportArea = reportArea;
        }

        public string Name { get; private set; }

        public ReportType ReportType { get; private set; }

        public ReportDetalization Detalization { get; private set; }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public long UtcOffsetTicks { get; private set; }

        public ReportArea ReportArea { get; private set; }
    }

    public interface IReportGenerator
    {
        string Build(QuickReportSettings settings);
    }

    public interface IReportBrowser
    {
        string GetReportBody(string reportId);

        void Remove(string reportId);
    }

    public interface IReportGenerationTaskRunner
    {
        string Run(string taskId);
    }

    public interface IReportFullNameGenerator
    {
        string GenerateReportFullName(ReportType reportType);
    }

    public sealed class ReportFullNameGenerator : IReportFullNameGenerator
    {
        private readonly IResourceProvider _resourceProvider;

        public ReportFullNameGenerator(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public string GenerateReportFullName(ReportType reportType)
        {
            return AttributeBasedEnumValueLocalizer<ReportType>.GetLocalizedValue(reportType, _resourceProvider);
        }
    }
}

namespace Common.Logging
{
    public enum ReportsNodeEvent
    {
        ReportsHasBeenLoadedSuccessfully
    }
}
