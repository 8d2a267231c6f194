/*
 * Checks single values for uniqueness, filters sequences down to unique items, and exposes its
 * equality comparer.
 */
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
    public interface IUniqueValueValidator<TItem>
    {
        bool IsValueUnique(TItem value);
        IEnumerable<TItem> GetUniqueItems(IEnumerable<TItem> items);
        IEqualityComparer<TItem> EqualityComparer { get; }
    }
}
