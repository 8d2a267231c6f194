// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.Antispam.*): antispam subset declarations.
using Configuration.SecurityForExchange.Antispam.Engine.AntispamAction;
using Enterprise.Configuration.Subsets.Ksn;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets;
using Configuration.SecurityForExchange.SubsetsClassification;

namespace Configuration.SecurityForExchange.Antispam.Engine.AntispamAction
{
    public interface IAntispamAction
    {
        Antispam.BusinessRules.AntispamFilterAction Action { get; set; }

        bool AddSubjectPrefix { get; set; }

        bool AddSpamConfidenceLevelHeader { get; set; }

        string SubjectPrefix { get; set; }

        bool BackupMessage { get; set; }
    }
}

namespace Configuration.SecurityForExchange.Antispam.BusinessRules
{
    public enum FiltrationSeverity
    {
        Minimum = 1,
        Low = 2,
        High = 3,
        Maximum = 4
    }

    public enum AntispamFilterAction
    {
        [LocalizedResource("AntispamFilterAction_Skip")]
        Skip,
        [LocalizedResource("AntispamFilterAction_Reject")]
        Reject,
        [LocalizedResource("AntispamFilterAction_DeleteMessage")]
        DeleteMessage
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamGeneralSettings
    {
        bool ProtectionEnabled { get; set; }

        bool OutboundMailProtectionEnabled { get; set; }

        bool ParseMsoffice { get; set; }

        bool ParseRtf { get; set; }

        FiltrationSeverity Severity { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamAdvancedSettings2 : IKsnSettings
    {
        bool EnablePostmasterAddressExclusion { get; set; }

        bool IgnoreConnectionTrust { get; set; }

        bool ConsiderUndisclosedRecipients { get; set; }

        bool ConsiderDigitsInAddresses { get; set; }

        bool ConsiderDomainPartAbsenceInAddress { get; set; }

        bool ConsiderTooLongSubject { get; set; }

        bool ConsiderWhitespacesOrDotsInSubject { get; set; }

        bool ConsiderDigitIdOrTimestampInSubject { get; set; }

        bool UseDns { get; set; }

        int DnsTimeout { get; set; }

        bool CheckSenderIpInDns { get; set; }

        bool UseSpf { get; set; }

        bool UseGsg { get; set; }

        bool UseSenderDnsDynamicResolving { get; set; }

        bool TreatChineseAsSpam { get; set; }

        bool TreatKoreanAsSpam { get; set; }

        bool TreatThaiAsSpam { get; set; }

        bool TreatJapaneseAsSpam { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IContentReputationSettings
    {
        bool IsContentReputationEnabled { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamActionSettings2
    {
        IAntispamAction Spam { get; set; }

        IAntispamAction ProbableSpam { get; set; }

        IAntispamAction Formal { get; set; }

        IAntispamAction Blacklisted { get; set; }

        IAntispamAction MassMail { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntiphishingSettings2
    {
        bool UseStandardChecker { get; set; }

        bool UseWmufChecker { get; set; }

        IAntispamAction PhishingAction { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamDnsBlacklistSettings : IEntityListSettings<IDnsListItem>
    {
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamSpamUrlRealtimeBlocklistSettings : IEntityListSettings<IDnsListItem>
    {
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAntispamPerformanceSettings3
    {
        int TimeoutInSeconds { get; set; }

        int MessageMaximumSizeInKb { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IMoebiusSettings
    {
        bool IsMoebiusEnabled { get; set; }
    }
}

namespace Configuration.SecurityForExchange.Antispam.Engine
{
    using System;
    using Common.Configuration.BigListStorage;

    public interface IAntispamExclusionsItem
    {
        string Id { get; set; }

        string ItemValue { get; set; }

        string Comment { get; set; }

        DateTime ModificationDateTimeUtc { get; set; }

        string ModifiedByUser { get; set; }
    }

    public enum AntispamBlacklistItemType
    {
        [LocalizedResource("AntispamExclusions_Email")]
        Email,
        [LocalizedResource("AntispamExclusions_Ip")]
        Ip,
        Recipient = Email
    }

    public enum AntispamWhitelistItemType
    {
        [LocalizedResource("AntispamExclusions_Email")]
        Email,
        [LocalizedResource("AntispamExclusions_AdUser")]
        AdUser,
        [LocalizedResource("AntispamExclusions_AdGroup")]
        AdGroup,
        [LocalizedResource("AntispamExclusions_Ip")]
        IP,
        GroupUser = AdUser,
        Recipient = Email
    }

    public static class AntispamWhitelistItemTypeExtensions
    {
        public static bool IsAdType(this AntispamWhitelistItemType itemType)
        {
            return itemType == AntispamWhitelistItemType.AdUser || itemType == AntispamWhitelistItemType.AdGroup;
        }
    }

    public interface IAntispamBlacklistItem : IAntispamExclusionsItem
    {
        AntispamBlacklistItemType ItemType { get; set; }
    }

    public interface IAntispamWhitelistItem : IAntispamExclusionsItem
    {
        AntispamWhitelistItemType ItemType { get; set; }

        bool IsSender { get; set; }

        bool IsMassMailExclusionOnly { get; set; }
    }

    public interface IAntispamBlacklistViewAspectSubset : Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.IColumnDefinitionsSubset
    {
    }

    public interface IAntispamWhitelistViewAspectSubset : Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.IColumnDefinitionsSubset
    {
    }

    public interface IAntispamBlacklistSettings2 : IBigListSubset<IAntispamBlacklistItem>
    {
    }

    public interface IAntispamWhitelistSettings2 : IBigListSubset<IAntispamWhitelistItem>
    {
    }
}
