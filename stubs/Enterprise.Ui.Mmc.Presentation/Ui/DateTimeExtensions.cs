// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation): a day shown without its year.
using System;
using System.Globalization;

namespace Enterprise.Ui.Mmc.Presentation
{
    public static class DateTimeExtensions
    {
        public static string ToShortDateWithoutYearString(this DateTime date, DateTimeFormatInfo formatInfo)
        {
            return date.ToString(formatInfo.MonthDayPattern, formatInfo);
        }
    }
}
