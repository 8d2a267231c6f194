/*
 * Maintains a list of checkable items plus a "check all" tri-state value: true when every item is
 * checked, false when none are or the list is empty, and null when the items are mixed. Setting
 * the group value pushes it to every item as an override. When the user clicks a single item, the
 * other items adopt their overridden values as their own, the overrides are cleared, and the group
 * value is recomputed.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Вью-модель списка элементов, каждый из которых сопровождается чекбоксом.
	/// Кроме того, список в целом сопровождается чекбоксом, состояния которых
	/// являются взаимозависимыми.
	/// </summary>
	public sealed class CheckableItemsListViewModel : ViewModelBase
	{
		#region Constructors

		public CheckableItemsListViewModel(string title, string checkAllTitle, CheckableItemViewModel[] items)
		{
			Title = title;
			CheckAllTitle = checkAllTitle;
			// The array is copied, so the set of items is fixed at construction. The list then
			// subscribes to each item's user-change event.
			Items = items.ToList().AsReadOnly();

			foreach(var item in Items)
			{
				item.IsCheckedChangedByUser += ItemCheckStateChanged;
			}

			// Three-state display starts on only if the initial items are mixed, and the group box
			// is disabled for an empty list.
			_groupCheckIsThreeState = BothCheckedAndUncheckedItemsExist();
			_groupCheckEnabled = Items.Any();
			_groupCheckState = CalculateGroupCheckState();
		}

		public CheckableItemsListViewModel(string title, CheckableItemViewModel[] items):
			this(title, title, items)
		{
		}

		public CheckableItemsListViewModel():
			this(
				string.Empty,
				string.Empty,
				Enumerable.Empty<CheckableItemViewModel>().ToArray())
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// Заголовок
		/// </summary>
		public string Title { get; private set; }

		/// <summary>
		/// Заголовок элемента, контролирующего состояние всего списка
		/// </summary>
		public string CheckAllTitle { get; private set; }

		/// <summary>
		/// .NET-значения
		/// </summary>
		public ReadOnlyCollection<CheckableItemViewModel> Items { get; private set; }

		/// <summary>
		/// Определяет, отмечен ли список целиком:
		/// <c>false</c> — ни один элемент не отмечен;
		/// <c>true</c> — отмечены все элементы;
		/// <c>null</c> — отмечено лишь несколько элементов
		/// </summary>
		public bool? GroupCheckState
		{
			get
			{
				return _groupCheckState;
			}

			set
			{
				if (value == _groupCheckState)
				{
					return;
				}

				_groupCheckState = value;
				InvokePropertyChanged(() => GroupCheckState);

				foreach (var item in Items)
				{
					// A value of null clears every item's override instead of setting one.
					item.SetGroupCheckedState(value);
				}
			}
		}

		public bool GroupCheckEnabled
		{
			get
			{
				return _groupCheckEnabled;
			}

			set
			{
				if (value == _groupCheckEnabled)
				{
					return;
				}

				_groupCheckEnabled = value;
				InvokePropertyChanged(() => GroupCheckEnabled);
			}
		}

		/// <summary>
		/// Определяет, является ли состояние группового выделения трёхзначным
		/// </summary>
		public bool GroupCheckIsThreeState
		{
			get
			{
				return _groupCheckIsThreeState;
			}

			set
			{
				if (value == _groupCheckIsThreeState)
				{
					return;
				}

				_groupCheckIsThreeState = value;
				InvokePropertyChanged(() => GroupCheckIsThreeState);
			}
		}

		#endregion

		#region Not public methods


		private void ItemCheckStateChanged(object sender, System.EventArgs e)
		{
			// The sender is skipped because its own value already holds the user's choice, and
			// adopting the override would overwrite it. Example: the group is set to true, then
			// the user unchecks B; A keeps true and B keeps false.
			foreach (var otherItem in Items.Where(item => sender != item))
			{
				otherItem.AssumeGroupCheckedState();
			}

			// Clearing to null first removes every override, so the recalculation reads each
			// item's own value.
			GroupCheckState = null;
			GroupCheckIsThreeState = BothCheckedAndUncheckedItemsExist();
			GroupCheckState = CalculateGroupCheckState();
		}

		private bool BothCheckedAndUncheckedItemsExist()
		{
			return
				Items.Any(item => item.IsChecked) &&
				Items.Any(item => !item.IsChecked);
		}

		private bool? CalculateGroupCheckState()
		{
			if (!Items.Any())
			{
				return false;
			}

			if (BothCheckedAndUncheckedItemsExist())
			{
				return null;
			}

			// At this point all items agree, so the first item stands for all of them.
			return Items.First().IsChecked;
		}

		private bool? _groupCheckState;
		private bool _groupCheckEnabled;
		private bool _groupCheckIsThreeState;
		#endregion
	}
}
