/*
 * An IBackupReader that holds no objects: every page is an empty array, and the summary reports
 * zero objects and zero total size, whatever filter, sorting or page is requested.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using BackupServices.ClientFacade;
    using BackupServices.ClientFacade.QuarantineBackupMetadata;
    using Enterprise.Backup.MetadataStore.MetadataFiltering;

    public sealed class NullBackupReader : IBackupReader
    {
        public TypedQuarantineMetadata[] FetchPage(int pageSize, int pageIndex, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy)
        {
            return new TypedQuarantineMetadata[0];
        }

        public BriefCollectionSummary GetBriefSummaryFor(MetadataFilteringExpression filteringExpression)
        {
            return new BriefCollectionSummary
                {
                    ObjectCount = 0,
                    TotalSize = 0
                };
        }
    }
}
