/*
 * Lets an IBackupPresentation serve as an IBackupReader by forwarding each call with its arguments
 * unchanged; GetBriefSummaryFor maps to GetBriefCollectionSummary.
 */
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Backup.MetadataStore.MetadataFiltering;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    public sealed class BackupPresentationAdapter: IBackupReader
    {
        /// <summary>
        /// Receives every call; nothing here caches results or checks the paging or filter
        /// arguments.
        /// </summary>
        private readonly IBackupPresentation _backup;

        public BackupPresentationAdapter(IBackupPresentation backup)
        {
            _backup = backup;
        }

        public TypedQuarantineMetadata[] FetchPage(
            int pageSize,
            int pageIndex,
            int pagesCount,
            MetadataFilteringExpression filteringExpression,
            SortingRule orderBy)
        {
            return _backup.FetchPage(pageSize, pageIndex, pagesCount, filteringExpression, orderBy);
        }

        public BriefCollectionSummary GetBriefSummaryFor(MetadataFilteringExpression filteringExpression)
        {
            return _backup.GetBriefCollectionSummary(filteringExpression);
        }
    }
}
