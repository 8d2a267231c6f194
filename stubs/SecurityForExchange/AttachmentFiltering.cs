// Stand-in for the product's shared libraries (Configuration.SecurityForExchange.AttachmentFiltering, .Antivirus): attachment-filtering rules and bulk-message filtering subset declarations.
using System;
using System.Collections.Generic;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Configuration.Subsets;
using Enterprise.Configuration.Subsets.Antivirus;
using Configuration.SecurityForExchange.SubsetsClassification;

namespace Configuration.SecurityForExchange.AttachmentFiltering
{
    public enum AttachmentFilteringAction
    {
        RefuseTheAttachment,
        DiscardWholeMessage
    }

    public enum UserScope
    {
        All,
        Partly
    }

    public interface IAttachmentFilteringUsers : IEntityListSettings<IScanExcludedItem>
    {
        UserScope Scope { get; set; }
    }

    public interface IAttachmentFilteringFileMasks
    {
        IList<string> List { get; }

        bool Enabled { get; set; }
    }

    public interface IAttachmentFilteringFormats
    {
        IList<uint> List { get; }

        bool Enabled { get; set; }
    }

    public interface IAttachmentFilteringBySizeSettings
    {
        bool IsFilteringBySizeEnabled { get; set; }

        int MaximumSizeInBytes { get; set; }
    }

    public interface IAttachmentFilteringKeyword
    {
        string Item { get; set; }
    }

    public interface IAttachmentFilteringRule2
    {
        Guid RuleId { get; set; }

        string RuleName { get; set; }

        bool IsRuleEnabled { get; set; }

        AttachmentFilteringAction FilteringAction { get; set; }

        bool DoAddSubjectPrefix { get; set; }

        string SubjectPrefix { get; set; }

        bool DoSaveOriginalCopyToBackup { get; set; }

        bool DetectDocumentsWithMacros { get; set; }

        bool DetectPasswordProtected { get; set; }

        bool AddSpamConfidenceLevelHeader { get; set; }

        IAttachmentFilteringUsers Senders { get; set; }

        IAttachmentFilteringUsers Recipients { get; set; }

        IEntityListSettings<IScanExcludedItem> ExcludedSenders { get; set; }

        IEntityListSettings<IScanExcludedItem> ExcludedRecipients { get; set; }

        IAttachmentFilteringFileMasks FileMasks { get; set; }

        IAttachmentFilteringFileMasks ExcludedFileMasks { get; set; }

        IAttachmentFilteringFormats FormatIds { get; set; }

        IAttachmentFilteringFormats ExcludedFormatIds { get; set; }

        IAttachmentFilteringBySizeSettings BySize { get; set; }

        IEntityListSettings<IAttachmentFilteringKeyword> Keywords { get; set; }
    }

    [BelongsTo(ConfigurationArea.Protection)]
    public interface IAttachmentFilteringSettings4
    {
        bool IsAttachmentFilteringEnabled { get; set; }

        IList<IAttachmentFilteringRule2> Rules { get; }
    }
}

namespace Configuration.SecurityForExchange.Antivirus
{
    [BelongsTo(ConfigurationArea.Protection)]
    public interface IBulkMessagesFilteringSettings
    {
        bool IsProtectionEnabled { get; set; }

        int MaximumMailsCount { get; set; }

        int PeriodInMinutes { get; set; }

        AntivirusRestrictedAction Action { get; set; }

        bool DoCheckAttachment { get; set; }

        bool DoCheckSubject { get; set; }

        IEntityListSettings<IScanExcludedItem> ExcludedEmailAddresses { get; set; }
    }
}

namespace Configuration.SecurityForExchange
{
    public interface ITestFacadeHostingSettings
    {
        string AttachmentFilteringTestFacadeAddress { get; set; }
    }
}
