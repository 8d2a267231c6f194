/*
 * A checkbox list item that keeps its own checked value, an optional group override, and the last
 * value it pushed through a caller-supplied callback. IsChecked reports the override whenever one
 * is set. The callback and the property-change notification fire only when the effective value
 * differs from the last value pushed.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;

	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Вью-модель чекбоксового элемента списка
	/// </summary>
	public sealed class CheckableItemViewModel : ViewModelBase
	{
		#region Constructors

		public CheckableItemViewModel(Action<bool> checkPropagator, string localizedCaption, bool isChecked)
		{
			_checkPropagator = checkPropagator;
			_isChecked = isChecked;
			_lastPropagatedState = isChecked;

			LocalizedCaption = localizedCaption;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Локализованное наименование
		/// </summary>
		public string LocalizedCaption { get; private set; }

		/// <summary>
		/// Статус отметки
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return _groupCheckedState ?? _isChecked;
			}

			set
			{
				_isChecked = value;
				PropagateCheckState(_isChecked);
				// Raised on every user set, even when the effective value does not change, so the
				// owning list can recompute its group state.
				IsCheckedChangedByUser(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Not public members

		#region Not public properties

		/// <summary>
		/// Passing null clears the override, and the item goes back to its own stored value.
		/// </summary>
		internal void SetGroupCheckedState(bool? value)
		{
			_groupCheckedState = value;
			PropagateCheckState(IsChecked);
		}

		/// <summary>
		/// Stores the effective value as the item's own, so later clearing of the override keeps
		/// it. For example, own false with override true becomes own true.
		/// </summary>
		internal void AssumeGroupCheckedState()
		{
			_isChecked = IsChecked;
		}

		#endregion

		#region Events

		internal event EventHandler IsCheckedChangedByUser = delegate { };

		#endregion

		#region Not public methods

		private void PropagateCheckState(bool value)
		{
			// Skipping repeats stops the callback from running twice for one effective value.
			if(_lastPropagatedState == value)
			{
				return;
			}

			_lastPropagatedState = value;
			_checkPropagator(value);
			InvokePropertyChanged(() => IsChecked);
		}

		#endregion

		#region Fields

		private readonly Action<bool> _checkPropagator;
		private bool _isChecked;
		private bool _lastPropagatedState;
		private bool? _groupCheckedState;

		#endregion

		#endregion
	}
}
