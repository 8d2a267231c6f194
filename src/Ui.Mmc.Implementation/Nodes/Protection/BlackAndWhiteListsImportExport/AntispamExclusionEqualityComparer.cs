/*
 * Treats two antispam exclusion items as equal when their ItemValue values are equal and ignores
 * every other property of the item.
 */
using System.Collections.Generic;
using Configuration.SecurityForExchange.Antispam.Engine;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
    public class AntispamExclusionEqualityComparer<TExclusionItem> : IEqualityComparer<TExclusionItem>
        where TExclusionItem : class, IAntispamExclusionsItem
    {
        public bool Equals(TExclusionItem left, TExclusionItem right)
        {
            // Two nulls count as equal and exactly one null counts as unequal, so ItemValue is
            // read only when both items exist.
            if ((left == null) && (right == null))
            {
                return true;
            }

            if ((left == null) || (right == null))
            {
                return false;
            }

            return left.ItemValue.Equals(right.ItemValue);
        }

        public int GetHashCode (TExclusionItem obj)
        {
            // Hashes the same ItemValue that Equals compares, so items judged equal get equal hash
            // codes.
            return obj.ItemValue.GetHashCode();
        }
    }
}
