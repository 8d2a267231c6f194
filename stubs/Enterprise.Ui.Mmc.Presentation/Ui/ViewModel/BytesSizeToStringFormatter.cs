// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): sizes in bytes written for the user.
using System;
using Enterprise.Common.Localizing;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public interface IBytesSizeToStringFormatter
    {
        string ToString(long bytes);
    }

    public sealed class BytesSizeToStringFormatter : IBytesSizeToStringFormatter
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        private readonly IFormatProvider _formatProvider;

        public BytesSizeToStringFormatter(IResourceProvider resourceProvider, IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public string ToString(long bytes)
        {
            double size = bytes;
            var unit = 0;
            while (size >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return string.Format(_formatProvider, unit == 0 ? "{0} {1}" : "{0:0.##} {1}", size, Units[unit]);
        }
    }
}
