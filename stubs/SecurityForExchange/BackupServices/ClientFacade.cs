// Stand-in for the product's shared libraries (BackupServices.ClientFacade): the backup service's client side, its objects and their metadata.
using System;
using System.ComponentModel;
using System.IO;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common.Localizing;

namespace BackupServices.ClientFacade
{
    public struct BriefCollectionSummary
    {
        public int ObjectCount { get; set; }

        public long TotalSize { get; set; }
    }

    public sealed class SortingRule
    {
        public string ColumnName { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public sealed class DetailedStatisticsItem
    {
    }

    public interface IBackupPresentation
    {
        TypedQuarantineMetadata[] FetchPage(int pageSize, int pageIndex, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy);

        BriefCollectionSummary GetBriefCollectionSummary(MetadataFilteringExpression conditions);

        Stream GetObjectStream(long objectId);
    }

    public interface IServerBackupPresentation : IBackupPresentation
    {
    }

    public interface IProfileBackupPresentation : IBackupPresentation
    {
    }

    public interface IBackupObjectDeleter
    {
        void DeleteMetadata(long metadataId);
    }

    public interface IBackupObjectSender
    {
        void SendObjectForAnalysis(long metadataId);

        void SendObjectToRecipients(long metadataId);

        void SendClaimNotSpamObjectForAnalysis(long metadataId, string replyToAddress);

        void SendObjectToCustomAddresses(long metadataId, string recipientsAddresses, string subject, string itemDescription);
    }
}

namespace BackupServices.ClientFacade.QuarantineBackupMetadata
{
    public enum VerdictCodes
    {
        [LocalizedResource("Backup_Verdict_Spam")]
        Spam = 1,
        [LocalizedResource("Backup_Verdict_Phishing")]
        Phishing = 2,
        [LocalizedResource("Backup_Verdict_Malicious")]
        Malicious = 3,
        [LocalizedResource("Backup_Verdict_Infected")]
        Infected = 4,
        [LocalizedResource("Backup_Verdict_ForAnalysis")]
        ForAnalysis = 6
    }

    public enum MetadataType
    {
        [LocalizedResource("Backup_MetadataType_Smtp")]
        Smtp,
        [LocalizedResource("Backup_MetadataType_Sms")]
        Sms,
        [LocalizedResource("Backup_MetadataType_Ips")]
        Ips
    }

    public enum MetadataSource
    {
        [LocalizedResource("Backup_MetadataSource_Antivirus")]
        Antivirus,
        [LocalizedResource("Backup_MetadataSource_Antispam")]
        Antispam
    }

    public enum SenderType
    {
        [LocalizedResource("Backup_SenderType_Internal")]
        Internal,
        [LocalizedResource("Backup_SenderType_External")]
        External
    }

    [Serializable]
    public sealed class QuarantineMetadataPayload
    {
        public string FromAddress { get; set; }

        public string ToAddresses { get; set; }

        public string CcAddresses { get; set; }

        public string ClusterName { get; set; }

        public string ObjectName { get; set; }

        public string Keywords { get; set; }

        public string Path { get; set; }

        public string ServerHostName { get; set; }

        public string Threat { get; set; }

        public string MessageId { get; set; }

        public string Subject { get; set; }

        public string Headers { get; set; }

        public DateTime TimeSent { get; set; }

        public DateTime TimeReceived { get; set; }

        public DateTime EngineDatabaseCreationTime { get; set; }

        public VerdictCodes Verdict { get; set; }

        public MetadataType Type { get; set; }

        public MetadataSource Source { get; set; }

        public SenderType? SenderType { get; set; }

        public long Size { get; set; }
    }

    [Serializable]
    public sealed class TypedQuarantineMetadata
    {
        public long MetadataId { get; set; }

        public QuarantineMetadataPayload Payload { get; set; }
    }
}
