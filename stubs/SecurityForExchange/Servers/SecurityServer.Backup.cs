// Stand-in for the product's service on one mail server: its backup, the objects (messages with their metadata, verdicts and content) kept in the server's backup database; it pages, filters, sorts, counts, deletes, and records what it sends to whom.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Backup.MetadataStore.MetadataFiltering;

namespace SecurityForExchange.Servers
{
    public sealed class BackupDatabase
    {
        private readonly List<TypedQuarantineMetadata> _objects = new List<TypedQuarantineMetadata>();
        private readonly Dictionary<long, byte[]> _contents = new Dictionary<long, byte[]>();
        private long _lastId;

        public BackupDatabase(string sqlServerName, string databaseName)
        {
            SqlServerName = sqlServerName;
            DatabaseName = databaseName;
        }

        public string SqlServerName { get; private set; }

        public string DatabaseName { get; private set; }

        public TypedQuarantineMetadata[] Objects
        {
            get
            {
                lock (_objects)
                {
                    return _objects.ToArray();
                }
            }
        }

        public TypedQuarantineMetadata Add(QuarantineMetadataPayload payload, byte[] content)
        {
            lock (_objects)
            {
                var metadata = new TypedQuarantineMetadata { MetadataId = ++_lastId, Payload = payload };
                _objects.Add(metadata);
                _contents[metadata.MetadataId] = content;
                return metadata;
            }
        }

        public TypedQuarantineMetadata Find(long metadataId)
        {
            lock (_objects)
            {
                var metadata = _objects.FirstOrDefault(item => item.MetadataId == metadataId);
                if (metadata == null)
                {
                    throw new InvalidOperationException(string.Format("There is no object {0} in the backup.", metadataId));
                }
                return metadata;
            }
        }

        public byte[] GetContent(long metadataId)
        {
            lock (_objects)
            {
                Find(metadataId);
                return _contents[metadataId];
            }
        }

        public void Delete(long metadataId)
        {
            lock (_objects)
            {
                _objects.Remove(Find(metadataId));
                _contents.Remove(metadataId);
            }
        }
    }

    public sealed class SentBackupObject
    {
        public long MetadataId { get; set; }

        public string Purpose { get; set; }

        public string Recipients { get; set; }

        public string ReplyTo { get; set; }

        public string Subject { get; set; }

        public string Description { get; set; }
    }

    public partial class SecurityServer
    {
        public const string AnalysisPurpose = "Analysis";
        public const string NotSpamClaimPurpose = "ClaimNotSpam";
        public const string RecipientsPurpose = "Recipients";

        private readonly List<SentBackupObject> _sentBackupObjects = new List<SentBackupObject>();
        private BackupDatabase _backupDatabase;

        public BackupDatabase BackupDatabase
        {
            get { return _backupDatabase ?? (_backupDatabase = new BackupDatabase("(local)", "Backup")); }
            set { _backupDatabase = value; }
        }

        public SentBackupObject[] SentBackupObjects
        {
            get
            {
                lock (_sentBackupObjects)
                {
                    return _sentBackupObjects.ToArray();
                }
            }
        }

        public TypedQuarantineMetadata AddBackupObject(QuarantineMetadataPayload payload, byte[] content)
        {
            payload.ServerHostName = Name;
            return BackupDatabase.Add(payload, content);
        }

        private object GetBackupService(Type serviceType)
        {
            if (serviceType == typeof(IServerBackupPresentation) || serviceType == typeof(IBackupObjectDeleter) || serviceType == typeof(IBackupObjectSender))
            {
                return new ServerBackup(this, true);
            }
            return serviceType == typeof(IProfileBackupPresentation) ? new ServerBackup(this, false) : null;
        }

        private sealed class ServerBackup : IServerBackupPresentation, IProfileBackupPresentation, IBackupObjectDeleter, IBackupObjectSender
        {
            private readonly SecurityServer _server;
            private readonly bool _onlyOwnObjects;

            public ServerBackup(SecurityServer server, bool onlyOwnObjects)
            {
                _server = server;
                _onlyOwnObjects = onlyOwnObjects;
            }

            public TypedQuarantineMetadata[] FetchPage(int pageSize, int pageIndex, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy)
            {
                var matching = Select(filteringExpression);
                if (orderBy != null)
                {
                    Func<TypedQuarantineMetadata, object> sortKey = metadata => ReadField(metadata.Payload, orderBy.ColumnName);
                    matching = orderBy.SortDirection == ListSortDirection.Ascending ? matching.OrderBy(sortKey) : matching.OrderByDescending(sortKey);
                }
                return matching.Skip(pageIndex * pageSize).Take(pageSize * pagesCount).ToArray();
            }

            public BriefCollectionSummary GetBriefCollectionSummary(MetadataFilteringExpression conditions)
            {
                var matching = Select(conditions).ToArray();
                return new BriefCollectionSummary { ObjectCount = matching.Length, TotalSize = matching.Sum(metadata => metadata.Payload.Size) };
            }

            public Stream GetObjectStream(long objectId)
            {
                return new MemoryStream(_server.BackupDatabase.GetContent(objectId), false);
            }

            public void DeleteMetadata(long metadataId)
            {
                _server.BackupDatabase.Delete(metadataId);
            }

            public void SendObjectForAnalysis(long metadataId)
            {
                Send(metadataId, new SentBackupObject { Purpose = AnalysisPurpose });
            }

            public void SendObjectToRecipients(long metadataId)
            {
                Send(metadataId, new SentBackupObject { Purpose = RecipientsPurpose, Recipients = _server.BackupDatabase.Find(metadataId).Payload.ToAddresses });
            }

            public void SendClaimNotSpamObjectForAnalysis(long metadataId, string replyToAddress)
            {
                Send(metadataId, new SentBackupObject { Purpose = NotSpamClaimPurpose, ReplyTo = replyToAddress });
            }

            public void SendObjectToCustomAddresses(long metadataId, string recipientsAddresses, string subject, string itemDescription)
            {
                Send(metadataId, new SentBackupObject { Purpose = RecipientsPurpose, Recipients = recipientsAddresses, Subject = subject, Description = itemDescription });
            }

            private void Send(long metadataId, SentBackupObject sent)
            {
                _server.BackupDatabase.Find(metadataId);
                sent.MetadataId = metadataId;
                lock (_server._sentBackupObjects)
                {
                    _server._sentBackupObjects.Add(sent);
                }
            }

            private IEnumerable<TypedQuarantineMetadata> Select(MetadataFilteringExpression conditions)
            {
                return _server.BackupDatabase.Objects.Where(metadata =>
                    (!_onlyOwnObjects || string.Equals(metadata.Payload.ServerHostName, _server.Name, StringComparison.OrdinalIgnoreCase)) &&
                    conditions.Matches(field => ReadField(metadata.Payload, field)));
            }

            private static object ReadField(QuarantineMetadataPayload payload, string field)
            {
                var property = typeof(QuarantineMetadataPayload).GetProperty(field == "Virus" ? "Threat" : field);
                if (property == null)
                {
                    throw new ArgumentException("There is no backup field " + field + ".");
                }
                return property.GetValue(payload, null);
            }
        }
    }
}
