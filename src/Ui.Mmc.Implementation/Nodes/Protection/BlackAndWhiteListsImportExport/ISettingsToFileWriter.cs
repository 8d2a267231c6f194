/*
 * Writes settings to a file at the given path.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport {
    public interface ISettingsToFileWriter
    {
        void WriteToFile(string filePath);
    }
}
