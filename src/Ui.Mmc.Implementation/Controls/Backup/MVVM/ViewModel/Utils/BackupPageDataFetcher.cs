/*
 * Fetches one page of backup metadata, plus summaries, from a backup reader. The results stay in
 * properties until the next Fetch overwrites them.
 */
using BackupServices.ClientFacade;

using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common;

using Ui.Mmc.Implementation.Controls.Backup.Services;

using QuarantineBackupMetadata = BackupServices.ClientFacade.QuarantineBackupMetadata;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel.Utils
{
	public sealed class BackupPageDataFetcher
	{
		public BackupPageDataFetcher()
		{
			// An empty array keeps MetadataObjects non-null before the first fetch.
			MetadataObjects = new QuarantineBackupMetadata.TypedQuarantineMetadata[0];
		}

		public void Fetch(IBackupReader backupReader, int pageIndex, int pageSize, int pagesCount, MetadataFilteringExpression filteringExpression, SortingRule orderBy, bool isFilterUsed)
		{
			MetadataObjects = backupReader.FetchPage(pageSize, pageIndex, pagesCount, filteringExpression, orderBy);
			// The whole-collection summary always uses a match-everything expression, whatever the
			// filter is.
			CollectionSummary = backupReader.GetBriefSummaryFor(new EverythingMatchExpression());
			// Without a filter the filtered summary is null rather than a repeat of the full one.
			FilteredSummary = isFilterUsed ? backupReader.GetBriefSummaryFor(filteringExpression) : (BriefCollectionSummary?)null;
		}

		public QuarantineBackupMetadata.TypedQuarantineMetadata[] MetadataObjects { get; private set; }
		public BriefCollectionSummary CollectionSummary { get; private set; }
		public BriefCollectionSummary? FilteredSummary { get; private set; }
	}
}
