/*
 * Turns report dates into display strings with one injected set of regional settings: local dates
 * in the short date pattern, UTC times converted to local time and then written as a long
 * date-time, and UTC offsets in a formatted offset style.
 */
using Enterprise.Common;
using Enterprise.Common.Utilities;
using System;

namespace Ui.Mmc.Implementation.Nodes.Reports.Services
{
    public class ReportDateTimeFormatter : IReportDateTimeFormatter
    {
        private readonly IFormatProvider _regionalSettings;
        private readonly ICurrentTimeProvider _currentTimeProvider;

        public ReportDateTimeFormatter(IFormatProvider regionalSettings, ICurrentTimeProvider currentTimeProvider)
        {
            AdvancedGuard.CheckValuesNotNull(new
            {
                regionalSettings,
                currentTimeProvider
            });

            _regionalSettings = regionalSettings;
            _currentTimeProvider = currentTimeProvider;
        }

        public string FormatLocalDate(DateTime localDate)
        {
            // "d" is the standard short date format specifier, applied with the injected regional
            // settings instead of the thread culture.
            return localDate.ToString("d", _regionalSettings);
        }

        public string FormatUtcDateTime(DateTime utcDateTime)
        {
            return _currentTimeProvider.ToLocalTime(utcDateTime).ToLongDateTime(_regionalSettings);
        }

        public string FormatUtcOffset(TimeSpan utcOffset)
        {
            return utcOffset.ToFormattedUtcOffset(_regionalSettings);
        }
    }
}
