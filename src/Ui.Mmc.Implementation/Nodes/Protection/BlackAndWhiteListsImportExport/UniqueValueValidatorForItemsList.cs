/*
 * Filters candidate items against the items passed at construction, using the supplied comparer
 * for both the bulk filter and the single-value check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
	public sealed class UniqueValueValidatorForItemsList<TItem> : IUniqueValueValidator<TItem>
		where TItem : class
	{
		private readonly IEnumerable<TItem> _existingValues;

		public UniqueValueValidatorForItemsList(IEnumerable<TItem> existingValues, IEqualityComparer<TItem> comparer)
		{
			_existingValues = existingValues;
			EqualityComparer = comparer;
		}

		public IEqualityComparer<TItem> EqualityComparer { get; }

		public IEnumerable<TItem> GetUniqueItems(IEnumerable<TItem> items)
		{
			// Except is lazy and set-based, so duplicates among the items are also collapsed when
			// the result is enumerated.
			return items.Except(_existingValues, EqualityComparer);
		}

		public bool IsValueUnique(TItem value)
		{
			return !_existingValues.Contains(value, EqualityComparer);
		}
	}
}
