/*
 * View model for a numeric filter that compares a field with one number using the chosen
 * operation. It turns its text and operation into a metadata filtering expression, and saves both
 * to filter settings or loads them back.
 */
using System.Linq;

using Configuration.SecurityForExchange.Backup;

using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Filters
{
	public sealed class
		NumberEqualityFilterExpressionViewModel : NumberFilterExpressionViewModelBase<INumberEqualityFilterSettings>
	{
		private NumberEqualityFilterExpressionOperations _operation;

		public NumberEqualityFilterExpressionViewModel(string invalidNumberMessage)
			: base(invalidNumberMessage)
		{
			// Starts with empty text rather than null.
			ValueText = string.Empty;
		}

		public NumberEqualityFilterExpressionOperations Operation
		{
			get { return _operation; }
			set
			{
				// Returning on an equal value avoids raising PropertyChanged when nothing changed,
				// for instance when loaded settings repeat the current operation.
				if (_operation == value)
				{
					return;
				}
				_operation = value;
				InvokePropertyChanged(() => Operation);
			}
		}

		public override MetadataFilteringExpression CreateFilteringExpression()
		{
			var intValues = TryParse(ValueText).ToArray();

			// Text that yields no number leaves the filter open, so it matches everything.
			if (!intValues.Any())
			{
				return EverythingFilterValue;
			}

			// For example, text that parses to 5 with Greater gives a GreaterThan predicate on
			// FieldName with value 5. Single throws if parsing yields more than one value.
			return new BinaryPredicate(FieldName, ToPredicateType(_operation), intValues.Single());
		}

		protected override void SaveSettingsCore(INumberEqualityFilterSettings settingsBase)
		{
			settingsBase.NumberEqualityFilterValue = ValueText;
			settingsBase.NumberEqualityFilterOperation = Operation;
		}

		protected override void LoadSettingsCore(INumberEqualityFilterSettings settingsBase)
		{
			ValueText = settingsBase.NumberEqualityFilterValue;
			Operation = settingsBase.NumberEqualityFilterOperation;
		}

		private BinaryPredicateTypes ToPredicateType(NumberEqualityFilterExpressionOperations operation)
		{
			switch (operation)
			{
				case NumberEqualityFilterExpressionOperations.Equal:
					return BinaryPredicateTypes.Equal;
				case NumberEqualityFilterExpressionOperations.NotEqual:
					return BinaryPredicateTypes.NotEqual;
				case NumberEqualityFilterExpressionOperations.Greater:
					return BinaryPredicateTypes.GreaterThan;
				case NumberEqualityFilterExpressionOperations.Less:
					return BinaryPredicateTypes.LessThan;
				case NumberEqualityFilterExpressionOperations.LessOrEqual:
					return BinaryPredicateTypes.LessThanOrEqual;
				// Any operation value other than the five above throws InvalidEnumValueException.
				default:
					throw new InvalidEnumValueException(operation);
			}
		}
	}
}
