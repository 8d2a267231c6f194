// Stand-in for the product's shared libraries (Enterprise.Configuration.FormatRecognizer): the file formats the product's format recognizer tells apart, and their names.
using System.Collections.Generic;
using System.Linq;

namespace Enterprise.Configuration.FormatRecognizer
{
    public interface IFileTypeFormatsStringBuilder
    {
        string GetString(IList<uint> formatIds);
    }

    public sealed class RecognizedFormats : IRecognizedFormatsHierarchyProvider, IFileTypeFormatsStringBuilder
    {
        private static readonly IList<RecognizedFormat> Formats = new[]
        {
            Group(1, "Executable files", Format(4016179591, "Windows executable (PE)"), Format(1291985923, "Script")),
            Group(2, "Office documents", Format(3838288901, "Word document"), Format(2122623679, "Excel workbook"), Format(3, "PowerPoint presentation")),
            Group(4, "Archives", Format(5, "ZIP"), Format(6, "RAR"), Format(7, "7z"))
        };

        public IList<RecognizedFormat> GetFormats()
        {
            return Formats;
        }

        public string GetString(IList<uint> formatIds)
        {
            var names = Formats.SelectMany(group => group.Children.Concat(new[] { group })).ToDictionary(format => format.Id, format => format.Name);
            return string.Join(", ", formatIds.Select(id =>
            {
                string name;
                return names.TryGetValue(id, out name) ? name : id.ToString();
            }));
        }

        private static RecognizedFormat Group(ulong id, string name, params RecognizedFormat[] formats)
        {
            return new RecognizedFormat(id, name, formats);
        }

        private static RecognizedFormat Format(ulong id, string name)
        {
            return new RecognizedFormat(id, name, new RecognizedFormat[0]);
        }
    }
}
