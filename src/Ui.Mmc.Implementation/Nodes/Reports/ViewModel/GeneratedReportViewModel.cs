/*
 * Turns one stored report descriptor into display strings for the report list. The constructor
 * computes every value once from the descriptor, the resource provider and the date formatter, and
 * nothing changes the values afterwards. ServerName and the descriptor are kept so the list can
 * later fetch, save or delete the report on its server and sort by generation time.
 */
using Ui.Mmc.Implementation.Nodes.Reports.Services;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common.Helpers;
using Enterprise.Common.Localizing;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
    public class GeneratedReportViewModel : ViewModelBase
    {
        public GeneratedReportViewModel(string serverName,
                                        ReportDescriptor2 reportDescriptor,
                                        IResourceProvider resourceProvider,
                                        IReportDateTimeFormatter reportDateTimeFormatter)
        {
            AdvancedGuard.CheckValuesNotNull(
                new
                {
                    serverName,
                    resourceProvider
                });

            ServerName = serverName;
            ReportDescriptor = reportDescriptor;
            Name = reportDescriptor.Name;
            // Enum values are shown as localized strings looked up through the resource provider.
            Type = AttributeBasedEnumValueLocalizer<ReportType>.GetLocalizedValue(reportDescriptor.Type,
                                                                                  resourceProvider);
            Id = reportDescriptor.Id;

            GeneratingDate = reportDateTimeFormatter.FormatUtcDateTime(reportDescriptor.UtcGenerationTime);

            // The shown end date is one day before LocalFrameEndTime, so a frame from 1 March to 1
            // April displays as 1 March-31 March. The UTC offset built from the stored tick count
            // follows after a space.
            Period =
                string.Format(
                    "{0}-{1} {2}",
                    reportDateTimeFormatter.FormatLocalDate(reportDescriptor.LocalFrameStartTime),
                    reportDateTimeFormatter.FormatLocalDate(reportDescriptor.LocalFrameEndTime - TimeSpan.FromDays(1)),
                    reportDateTimeFormatter.FormatUtcOffset(TimeSpan.FromTicks(reportDescriptor.UtcOffsetTicks)));

            DetailLevel =
                AttributeBasedEnumValueLocalizer<ReportDetalization>.GetLocalizedValue(reportDescriptor.Detalization,
                                                                                       resourceProvider);
            DataSource = reportDescriptor.DataSource;
        }

        public string Name { get; private set; }

        public string Type { get; private set; }

        public string GeneratingDate { get; private set; }

        public string DetailLevel { get; private set; }

        public string Period { get; private set; }

        public string Id { get; private set; }

        public string DataSource { get; private set; }

        public ReportDescriptor2 ReportDescriptor { get; private set; }

        public string ServerName { get; private set; }
    }
}
