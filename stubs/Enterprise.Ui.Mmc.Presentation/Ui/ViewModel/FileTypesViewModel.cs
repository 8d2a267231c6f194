// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel, Enterprise.Configuration.FormatRecognizer): the recognised file formats and the chosen ones.
using System.Collections.Generic;
using Enterprise.Configuration.FormatRecognizer;

namespace Enterprise.Configuration.FormatRecognizer
{
    public sealed class RecognizedFormat
    {
        public RecognizedFormat(ulong id, string name, IList<RecognizedFormat> children)
        {
            Id = id;
            Name = name;
            Children = children;
        }

        public ulong Id { get; private set; }

        public string Name { get; private set; }

        public IList<RecognizedFormat> Children { get; private set; }
    }

    public interface IRecognizedFormatsHierarchyProvider
    {
        IList<RecognizedFormat> GetFormats();
    }
}

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public sealed class FileTypesViewModel : ViewModelBase
    {
        public IList<RecognizedFormat> RecognizedFormats { get; set; }

        public List<ulong> FileTypes { get; set; }
    }
}
