// Stand-in for the maker's framework (Enterprise.Configuration.Subsets.Ui.Mmc.Filters): the kept settings of one custom filter.
namespace Enterprise.Configuration.Subsets.Ui.Mmc.Filters
{
    public interface IFilterItemSettings
    {
        string FieldName { get; set; }
    }

    public interface ITextFilterSettings
    {
        string TextFilterValue { get; set; }
    }

    public interface IEnumerationFilterSettings
    {
        string EnumerationFilterValue { get; set; }
    }

    public interface IDateTimeFilterSettings
    {
        System.DateTime DateTimeFilterFrom { get; set; }

        System.DateTime DateTimeFilterTo { get; set; }
    }
}
