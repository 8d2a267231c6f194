// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.Backup): the subsets of the backup and of its view in the console.
using System.Collections.Generic;
using Configuration.SecurityForExchange.SubsetsClassification;
using Enterprise.Configuration.Subsets.Ui.Mmc.Filters;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour;

namespace Configuration.SecurityForExchange.Backup
{
    public enum NumberEqualityFilterExpressionOperations
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual
    }

    public interface INumberEqualityFilterSettings
    {
        string NumberEqualityFilterValue { get; set; }

        NumberEqualityFilterExpressionOperations NumberEqualityFilterOperation { get; set; }
    }

    public interface IBackupFilterSettings : IFilterItemSettings, INumberEqualityFilterSettings, ITextFilterSettings, IEnumerationFilterSettings, IDateTimeFilterSettings
    {
    }

    public interface IUserFiltersListSubset
    {
        string ServerName { get; set; }

        ICollection<IBackupFilterSettings> Filters { get; }

        string BackupSource { get; set; }

        string SelectedWatchdogName { get; set; }
    }

    public interface IUserFiltersListsForAllServersSubset
    {
        ICollection<IUserFiltersListSubset> ServerUserFilters { get; }
    }

    public interface ISendClaimNotSpamSettingsSubset
    {
        string SenderAddress { get; set; }
    }

    [BelongsTo(ConfigurationArea.Settings)]
    public interface IBackupConfigurationSubset2
    {
        int MaxDaysSpentInStorage { get; set; }

        int MaxStorageSizeInMegaBytes { get; set; }
    }

    public interface IBackupViewAspectSubset : IColumnDefinitionsSubset
    {
    }
}
