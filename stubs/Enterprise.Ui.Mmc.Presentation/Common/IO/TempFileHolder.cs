// Stand-in for the maker's framework (Enterprise.Common.IO): a temporary file removed on disposal, and file names made valid.
using System;
using System.IO;
using System.Linq;

namespace Enterprise.Common.IO
{
    public sealed class TempFileHolder : IDisposable
    {
        public TempFileHolder()
        {
            Filename = Path.GetTempFileName();
        }

        public string Filename { get; private set; }

        public FileStream OpenStream()
        {
            return new FileStream(Filename, FileMode.Create, FileAccess.Write);
        }

        public void Dispose()
        {
            File.Delete(Filename);
        }
    }

    public static class FileNameExtensions
    {
        public static string ReplaceInvalidFileNameChars(this string fileName, char replacement)
        {
            return new string(fileName.Select(character => Path.GetInvalidFileNameChars().Contains(character) ? replacement : character).ToArray());
        }
    }
}
