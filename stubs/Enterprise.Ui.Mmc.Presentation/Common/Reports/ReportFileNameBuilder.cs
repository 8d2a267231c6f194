// Stand-in for the maker's framework (Enterprise.Common.Helpers): file names for saved reports.
using System;
using Enterprise.Common.IO;

namespace Enterprise.Common.Helpers
{
    public static class ReportFileNameBuilder
    {
        public static string BuildFileName(string name, string extension)
        {
            return name.ReplaceInvalidFileNameChars('_') + extension;
        }

        public static string BuildReportNameWithTimeStamp(string name, DateTime localTime, IFormatProvider formatProvider)
        {
            return string.Format(formatProvider, "{0} {1:yyyy-MM-dd HH-mm-ss}", name, localTime);
        }
    }
}
