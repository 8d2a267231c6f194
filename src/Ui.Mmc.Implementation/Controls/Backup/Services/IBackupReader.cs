/*
 * Reads backup quarantine metadata in pages and as a brief summary, both restricted by a filtering
 * expression; pages also take a sorting rule.
 */
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Backup.MetadataStore.MetadataFiltering;

namespace Ui.Mmc.Implementation.Controls.Backup.Services {
    public interface IBackupReader {
        TypedQuarantineMetadata[] FetchPage(int pageSize, int pageIndex, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy);
        BriefCollectionSummary GetBriefSummaryFor(MetadataFilteringExpression filteringExpression);
    }
}
