// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.Antivirus, .ScanExcludedItem, .AttachmentFiltering, Common.Localizing): antivirus subset declarations and the names of their values.
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Antivirus;
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Configuration.Subsets.Miscellaneous;
using Enterprise.Configuration.Subsets.Scheduling;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Configuration.SecurityForExchange.SubsetsClassification;

namespace Enterprise.Configuration.Subsets.Antivirus
{
    public enum AntivirusRestrictedAction
    {
        Skip,
        Block,
        Delete
    }
}

namespace Enterprise.Configuration.Subsets.Ksn
{
    public interface IKsnSettings
    {
        bool UseCloud { get; set; }

        int CloudTimeout { get; set; }
    }
}

namespace Configuration.SecurityForExchange
{
    public interface IReplacementFileContent
    {
        string Content { get; set; }
    }
}

namespace Configuration.SecurityForExchange.AttachmentFiltering
{
    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAttachmentFilteringReplacementFileContentSubset : IReplacementFileContent
    {
    }
}

namespace Configuration.SecurityForExchange.ScanExcludedItem
{
    public interface IScanExcludedItem
    {
        string RawExclusionValue { get; set; }

        Guid ItemGuid { get; set; }

        bool IsContainer { get; set; }
    }

    public static class ScanExcludedItemExtensions
    {
        public static bool IsAdVerified(this IScanExcludedItem item)
        {
            return item.ItemGuid != Guid.Empty;
        }
    }
}

namespace Configuration.SecurityForExchange.Antivirus
{
    public enum AntivirusAction
    {
        Block,
        Replace,
        BlockWithNotification,
        Quarantine
    }

    public enum EwsBackgroundScanTaskState
    {
        WaitingForScanning,
        Preparing,
        ScanningOfUserMailboxes,
        ScanningOfPublicFolders,
        Interrupted,
        Completed
    }

    public enum BackgroundScanningScheduleType
    {
        EveryDay,
        SelectedDays,
        Monthly,
        Manually
    }

    public interface IAntivirusGeneralSettings
    {
        bool ProtectionEnabled { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface ITransportAntivirusGeneralSettings : IAntivirusGeneralSettings
    {
    }

    public interface IAntivirusActionSettings
    {
        bool SaveOriginalCopyToBackup { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IMailboxAntivirusActionSettings : IAntivirusActionSettings
    {
        AntivirusAction Infected { get; set; }

        AntivirusRestrictedAction Protected { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface ITransportAntivirusActionSettings2 : IAntivirusActionSettings
    {
        AntivirusAction Infected { get; set; }
    }

    public interface IAntivirusActionSubjectPrefixSettings
    {
        bool AddSubjectPrefix { get; set; }

        string SubjectPrefix { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface ITransportAntivirusActionSubjectPrefixSubset2
    {
        IAntivirusActionSubjectPrefixSettings Infected { get; set; }

        IAntivirusActionSubjectPrefixSettings InfectedForExternal { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntivirusExclusionSettings3
    {
        bool ExcludeArchives { get; set; }

        bool UseMaximumDepth { get; set; }

        int MaximumDepth { get; set; }

        IEntityListSettings<IFileMask> ExcludedFileMasks { get; set; }

        IEntityListSettings<IScanExcludedItem> ExcludedEmailAddresses { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface ICommonAntivirusSettings2 : IKsnSettings
    {
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntivirusReplacementFileContentSubset : IReplacementFileContent
    {
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IVsapiScanningSettings2
    {
        bool Enabled { get; set; }

        bool EnableStopping { get; set; }

        int StoppingInterval { get; set; }

        bool BackgroundScanningAttachmentMessagesOnly { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IVsapiBackgroundScanningLowerAgeLimitSettings
    {
        bool Enabled { get; set; }

        int DayCount { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IVsapiBackgroundScanningScheduleSettings
    {
        BackgroundScanningScheduleType Type { get; set; }

        IEveryDaySchedule EveryDaySchedule { get; set; }

        IMonthlySchedule MonthlySchedule { get; set; }

        IDaysOfWeekSchedule SelectedDaysSchedule { get; set; }
    }

    public interface IMailboxScanningInformationBase
    {
        EwsBackgroundScanTaskState Status { get; set; }

        int ScannedMailboxesCount { get; set; }

        int TotalMailboxesCount { get; set; }

        int ScannedPublicFoldersCount { get; set; }

        int TotalPublicFoldersCount { get; set; }

        int ThreatInMailboxesCount { get; set; }

        int ThreatInPublicFoldersCount { get; set; }

        DateTime? DateOfLastScanFinish { get; set; }
    }

    public interface IBackgroundScanningInformationSubset2 : IMailboxScanningInformationBase
    {
    }

    public interface IOnDemandScanningInformationSubset : IMailboxScanningInformationBase
    {
    }

    public interface IOnDemandMailboxScanningObject
    {
        bool IsMailbox { get; set; }

        string UserName { get; set; }

        Guid UserGuid { get; set; }

        string PublicFolderPath { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IOnDemandMailboxScanningSubset
    {
        IList<IOnDemandMailboxScanningObject> ObjectsToScan { get; }

        bool DoScanOnlyRecentMessages { get; set; }

        bool DoLimitScanningByTime { get; set; }

        bool DoScanMessageBody { get; set; }

        int MessageAgeLimitInDays { get; set; }

        int ScanningTimeLimitInHours { get; set; }
    }

    public interface IOnDemandMailboxScanningPublicFolderPaths
    {
        IList<string> PublicFolderPaths { get; set; }
    }
}

namespace Common.Localizing
{
    using global::Configuration.SecurityForExchange.Antivirus;

    public sealed class AntivirusActionLocalizer : IEnumLocalizer<AntivirusAction>
    {
        public IDictionary<AntivirusAction, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            return Enum.GetValues(typeof(AntivirusAction)).Cast<AntivirusAction>().ToDictionary(action => action, action => (string)resourceProvider.GetResource("AntivirusAction_" + action));
        }
    }

    public sealed class AntivirusRestrictedActionLocalizer : IEnumLocalizer<AntivirusRestrictedAction>
    {
        public IDictionary<AntivirusRestrictedAction, string> GetLocalizedValuesDictionary(IResourceProvider resourceProvider)
        {
            return Enum.GetValues(typeof(AntivirusRestrictedAction)).Cast<AntivirusRestrictedAction>().ToDictionary(action => action, action => (string)resourceProvider.GetResource("AntivirusRestrictedAction_" + action));
        }
    }
}
