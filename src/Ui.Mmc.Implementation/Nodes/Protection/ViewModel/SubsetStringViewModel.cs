/*
 * Wraps a SubsetStringItemViewModel so that one string property of a model of type T, picked by
 * the getter expression, can be edited, validated and added as a list item. RawValue reads and
 * writes through the inner view model. Each model change rebinds the inner view model to the new
 * model before the base handling runs.
 */
using System;
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public sealed class SubsetStringViewModel<T> : ItemViewModel<T>, IRawValueHolder
		where T : class
	{
		private readonly SubsetStringItemViewModel<T> _subsetStringItemViewModel;

		public SubsetStringViewModel(ISubsetValidator validator, Expression<Func<T, string>> valueGetter)
		{
			_subsetStringItemViewModel = new SubsetStringItemViewModel<T>(valueGetter, validator);
			RegisterChildViewModelThatChangeItemData(_subsetStringItemViewModel);

			// RawValue is validated by the inner view model's ValidateValue.
			AddValidatedProperty(() => RawValue, _subsetStringItemViewModel.ValidateValue);
		}

		public string RawValue
		{
			get
			{
				return _subsetStringItemViewModel.Value;
			}
			set
			{
				_subsetStringItemViewModel.Value = value;
				InvokePropertyChanged(() => RawValue);
			}
		}

		public override bool CanBeAdded
		{
			get
			{
				// A blank value means the item cannot be added.
				return _subsetStringItemViewModel.Value.IsNotBlank();
			}
		}

		public override void Revalidate()
		{
			_subsetStringItemViewModel.Revalidate();
		}

		protected override void OnModelChanged()
		{
			// Rebinding first means the base handling sees the inner view model already pointing
			// at the new model.
			_subsetStringItemViewModel.UpdatePropertySource(Model);
			base.OnModelChanged();
		}
	}
}
