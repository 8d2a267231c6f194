/*
 * Imports items from a file using a uniqueness validator, then passes the items to a
 * caller-supplied apply step.
 */
using Enterprise.Ui.Mmc;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport {
    public interface IItemsListImportPerformer<TItem> where TItem : class
    {
        void Import(string filePath, IUniqueValueValidator<TItem> uniqueValueValidator, System.Action<TItem[], IOperationTracker> applyReadItems);
    }
}
