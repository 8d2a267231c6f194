/*
 * Implements IBackupPresentation with no data behind it. Every query returns an empty result
 * whatever filter, sorting or paging arguments it gets, so a view bound to it shows no objects and
 * no statistics.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System.IO;
    using BackupServices.ClientFacade;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;

    public sealed class EmptyBackupPresentation : IBackupPresentation
    {
        public DetailedStatisticsItem[] GetDetailedStatisticsForObjects(MetadataFilteringExpression conditions)
        {
            return new DetailedStatisticsItem[0];
        }

        public BriefCollectionSummary GetBriefCollectionSummary(MetadataFilteringExpression conditions)
        {
            // A default-constructed summary, so its fields hold the type's default values.
            return new BriefCollectionSummary();
        }

        public BackupServices.ClientFacade.QuarantineBackupMetadata.TypedQuarantineMetadata[] FetchPage(int pageSize, int pageIndex, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy)
        {
            return new BackupServices.ClientFacade.QuarantineBackupMetadata.TypedQuarantineMetadata[0];
        }

        public Stream GetObjectStream(long objectId)
        {
            // Returns null rather than an empty stream, so callers have to handle a missing
            // stream.
            return null;
        }
    }
}
