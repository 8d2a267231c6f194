// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters): the custom filters of a metadata store view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Ui.Mmc.Filters;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Enterprise.Ui.Mmc.Presentation.Controls.MetadataStoreFilters
{
    public sealed class FilterExpressionDescriptor
    {
        public FilterExpressionDescriptor(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; private set; }

        public string Caption { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as FilterExpressionDescriptor;
            return other != null && other.FieldName == FieldName;
        }

        public override int GetHashCode()
        {
            return FieldName.GetHashCode();
        }
    }

    public interface IFilterExpressionFactory
    {
        FilterExpressionDescriptor DefaultFilterDescriptor { get; }

        FilterExpressionDescriptor[] FilterDescriptors { get; }

        FilterExpressionViewModelBase CreateFilterExpressionViewModel(FilterExpressionDescriptor filterDescriptor);
    }

    public abstract class FilterExpressionViewModelBase : ViewModelBase
    {
        public string FieldName { get; set; }

        protected MetadataFilteringExpression EverythingFilterValue
        {
            get { return new EverythingMatchExpression(); }
        }

        public abstract MetadataFilteringExpression CreateFilteringExpression();

        public void SaveSettings(IFilterItemSettings settings)
        {
            settings.FieldName = FieldName;
            SaveFilterSettings(settings);
        }

        public void LoadSettings(IFilterItemSettings settings)
        {
            LoadFilterSettings(settings);
        }

        protected abstract void SaveFilterSettings(IFilterItemSettings settings);

        protected abstract void LoadFilterSettings(IFilterItemSettings settings);
    }

    public abstract class NumberFilterExpressionViewModelBase<TSettings> : FilterExpressionViewModelBase where TSettings : class
    {
        private string _valueText;

        protected NumberFilterExpressionViewModelBase(string invalidNumberMessage)
        {
            AddValidatedProperty(() => ValueText, () => ValueText.IsNullOrWhiteSpace() || TryParse(ValueText).Any(), invalidNumberMessage);
        }

        public string ValueText
        {
            get { return _valueText; }
            set
            {
                _valueText = value;
                InvokePropertyChanged(() => ValueText);
            }
        }

        protected IEnumerable<long> TryParse(string text)
        {
            long value;
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value) ? new[] { value } : new long[0];
        }

        protected abstract void SaveSettingsCore(TSettings settings);

        protected abstract void LoadSettingsCore(TSettings settings);

        protected override void SaveFilterSettings(IFilterItemSettings settings)
        {
            SaveSettingsCore((TSettings)settings);
        }

        protected override void LoadFilterSettings(IFilterItemSettings settings)
        {
            LoadSettingsCore((TSettings)settings);
        }
    }

    public sealed class TextFilterExpressionViewModel : FilterExpressionViewModelBase
    {
        public TextFilterExpressionViewModel(IResourceProvider resourceProvider, bool isCaseInsensitive)
        {
        }

        public string Text { get; set; }

        public override MetadataFilteringExpression CreateFilteringExpression()
        {
            return Text.IsNullOrWhiteSpace() ? EverythingFilterValue : new BinaryPredicate(FieldName, BinaryPredicateTypes.Contains, Text);
        }

        protected override void SaveFilterSettings(IFilterItemSettings settings)
        {
            ((ITextFilterSettings)settings).TextFilterValue = Text;
        }

        protected override void LoadFilterSettings(IFilterItemSettings settings)
        {
            Text = ((ITextFilterSettings)settings).TextFilterValue;
        }
    }

    public sealed class DateTimeFilterExpressionViewModel : FilterExpressionViewModelBase
    {
        public DateTimeFilterExpressionViewModel(ICurrentTimeProvider currentTimeProvider)
        {
            To = currentTimeProvider.GetCurrentUtcTime();
            From = To.AddDays(-1);
        }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public override MetadataFilteringExpression CreateFilteringExpression()
        {
            return new ConjunctionExpression(
                new BinaryPredicate(FieldName, BinaryPredicateTypes.GreaterThanOrEqual, From),
                new BinaryPredicate(FieldName, BinaryPredicateTypes.LessThanOrEqual, To));
        }

        protected override void SaveFilterSettings(IFilterItemSettings settings)
        {
            ((IDateTimeFilterSettings)settings).DateTimeFilterFrom = From;
            ((IDateTimeFilterSettings)settings).DateTimeFilterTo = To;
        }

        protected override void LoadFilterSettings(IFilterItemSettings settings)
        {
            From = ((IDateTimeFilterSettings)settings).DateTimeFilterFrom;
            To = ((IDateTimeFilterSettings)settings).DateTimeFilterTo;
        }
    }

    public sealed class EnumerationFilterExpressionViewModel : FilterExpressionViewModelBase
    {
        private readonly Type _enumType;

        public EnumerationFilterExpressionViewModel(Type enumType, bool allowsSeveralValues)
            : this(enumType, new List<object>(), allowsSeveralValues)
        {
        }

        public EnumerationFilterExpressionViewModel(Type enumType, List<object> hiddenValues, bool allowsSeveralValues)
        {
            _enumType = enumType;
            Values = Enum.GetValues(enumType).Cast<object>().Where(value => !hiddenValues.Contains(value)).ToArray();
        }

        public object[] Values { get; private set; }

        public object SelectedValue { get; set; }

        public override MetadataFilteringExpression CreateFilteringExpression()
        {
            return SelectedValue == null ? EverythingFilterValue : new BinaryPredicate(FieldName, BinaryPredicateTypes.Equal, SelectedValue);
        }

        protected override void SaveFilterSettings(IFilterItemSettings settings)
        {
            ((IEnumerationFilterSettings)settings).EnumerationFilterValue = SelectedValue == null ? null : SelectedValue.ToString();
        }

        protected override void LoadFilterSettings(IFilterItemSettings settings)
        {
            var value = ((IEnumerationFilterSettings)settings).EnumerationFilterValue;
            SelectedValue = value == null ? null : Enum.Parse(_enumType, value);
        }
    }
}
