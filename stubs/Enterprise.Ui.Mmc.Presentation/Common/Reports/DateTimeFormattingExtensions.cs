// Stand-in for the maker's framework (Enterprise.Common.Utilities): dates and UTC offsets as the user reads them.
using System;

namespace Enterprise.Common.Utilities
{
    public static class DateTimeFormattingExtensions
    {
        public static string ToLongDateTime(this DateTime dateTime, IFormatProvider formatProvider)
        {
            return dateTime.ToString("D", formatProvider) + " " + dateTime.ToString("T", formatProvider);
        }

        public static string ToFormattedUtcOffset(this TimeSpan utcOffset, IFormatProvider formatProvider)
        {
            return "(UTC" + (utcOffset < TimeSpan.Zero ? "-" : "+") + utcOffset.ToString(@"hh\:mm", formatProvider) + ")";
        }
    }
}
