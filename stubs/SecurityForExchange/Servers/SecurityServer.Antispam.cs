// Stand-in for the product's service on one mail server: the antispam black and white lists, kept as big lists and changed item by item.
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Configuration.BigListStorage;
using Configuration.SecurityForExchange.Antispam.Engine;

namespace SecurityForExchange.Servers
{
    public partial class SecurityServer : IBigListSubsetModifier<IAntispamBlacklistItem>, IBigListSubsetModifier<IAntispamWhitelistItem>
    {
        void IBigListSubsetModifier<IAntispamBlacklistItem>.AddItems(IEnumerable<IAntispamBlacklistItem> items)
        {
            ModifyBigList<IAntispamBlacklistSettings2, IAntispamBlacklistItem>(list => AddItems(list, items));
        }

        void IBigListSubsetModifier<IAntispamBlacklistItem>.UpdateItems(IEnumerable<IAntispamBlacklistItem> items)
        {
            ModifyBigList<IAntispamBlacklistSettings2, IAntispamBlacklistItem>(list => UpdateItems(list, items));
        }

        void IBigListSubsetModifier<IAntispamBlacklistItem>.DeleteItems(IEnumerable<string> itemIds)
        {
            ModifyBigList<IAntispamBlacklistSettings2, IAntispamBlacklistItem>(list => DeleteItems(list, itemIds));
        }

        void IBigListSubsetModifier<IAntispamWhitelistItem>.AddItems(IEnumerable<IAntispamWhitelistItem> items)
        {
            ModifyBigList<IAntispamWhitelistSettings2, IAntispamWhitelistItem>(list => AddItems(list, items));
        }

        void IBigListSubsetModifier<IAntispamWhitelistItem>.UpdateItems(IEnumerable<IAntispamWhitelistItem> items)
        {
            ModifyBigList<IAntispamWhitelistSettings2, IAntispamWhitelistItem>(list => UpdateItems(list, items));
        }

        void IBigListSubsetModifier<IAntispamWhitelistItem>.DeleteItems(IEnumerable<string> itemIds)
        {
            ModifyBigList<IAntispamWhitelistSettings2, IAntispamWhitelistItem>(list => DeleteItems(list, itemIds));
        }

        private void ModifyBigList<TSubset, TItem>(Action<IList<TItem>> modify) where TSubset : IBigListSubset<TItem>
        {
            lock (_subsets)
            {
                var subset = GetSubset<TSubset>();
                modify((IList<TItem>)subset.Items);
                SetSubset(subset);
            }
        }

        private void AddItems<TItem>(IList<TItem> list, IEnumerable<TItem> items) where TItem : IAntispamExclusionsItem
        {
            foreach (var item in items)
            {
                if (list.Any(existing => existing.Id == item.Id))
                {
                    throw new InvalidOperationException(string.Format("The list already has an item {0}.", item.Id));
                }
                list.Add(_creator.CloneObject(item));
            }
        }

        private void UpdateItems<TItem>(IList<TItem> list, IEnumerable<TItem> items) where TItem : IAntispamExclusionsItem
        {
            foreach (var item in items)
            {
                var index = list.Select(existing => existing.Id).ToList().IndexOf(item.Id);
                if (index < 0)
                {
                    throw new InvalidOperationException(string.Format("The list has no item {0}.", item.Id));
                }
                list[index] = _creator.CloneObject(item);
            }
        }

        private static void DeleteItems<TItem>(IList<TItem> list, IEnumerable<string> itemIds) where TItem : IAntispamExclusionsItem
        {
            var deleted = new HashSet<string>(itemIds);
            foreach (var item in list.Where(item => deleted.Contains(item.Id)).ToList())
            {
                list.Remove(item);
            }
        }
    }
}
