/*
 * Formats local dates, UTC date-times and UTC offsets as report text.
 */
using System;

namespace Ui.Mmc.Implementation.Nodes.Reports.Services
{
    public interface IReportDateTimeFormatter
    {
        string FormatLocalDate(DateTime localDate);
        string FormatUtcDateTime(DateTime utcDateTime);
        string FormatUtcOffset(TimeSpan utcOffset);
    }
}
