/*
 * Reads list items from a file, reporting progress through an operation tracker.
 */
using System.Collections.Generic;
using Enterprise.Ui.Mmc;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport {
    public interface IFileToIdentifiableListReader<out TListItem>
    {
        IEnumerable<TListItem> ReadFromFile(string filePath, IOperationTracker operationTracker);
    }
}
