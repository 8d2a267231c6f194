/*
 * Deletes every backed-up object that matches a filter, as one tracked background operation.
 * ShowBackupCleanerDialog passes an AsyncOperation to the performer, and its work delegate runs
 * DeleteObjects. DeleteObjects reads the number of matching objects and reports it as the total
 * work. It then repeatedly fetches the first page of up to 100 matching objects and deletes them
 * through the actions executer, updating progress after each page. Page 1 is fetched every time
 * because deleted objects no longer match the filter, so the next fetch returns the following
 * ones.
 */
using Enterprise.Backup.MetadataStore.MetadataFiltering;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using BackupServices.ClientFacade;
using Actions = Enterprise.Common.Actions;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	[Concurrent]
	public sealed class BackupCleanerDialog : IBackupCleanerDialog
	{
		#region Constructors / Destructors

		public BackupCleanerDialog(ITrackableAsyncOperationPerformer asyncOperationPerformer,
			IBackupPresentation backupPresentation,
			IBackupedObjectActionsExecuter backupedObjectActionsExecuter,
			IResourceProvider resourceProvider)
		{
			_asyncOperationPerformer = asyncOperationPerformer;
			_backupPresentation = backupPresentation;
			_backupedObjectActionsExecuter = backupedObjectActionsExecuter;
			_resourceProvider = resourceProvider;
		}
		#endregion
		#region Public methods
		public void ShowBackupCleanerDialog(MetadataFilteringExpression filteringExpression, SortingRule orderBy)
		{
			_asyncOperationPerformer.Execute(
				new AsyncOperation(
					_resourceProvider.GetString_Backup_ObjectsDeletingDialogCaption(),
					tracker =>
					{
						DeleteObjects(tracker, filteringExpression, orderBy);
						return Actions.DoNothing;
					},
					Actions.DoNothing)
				{ CancellationMode = OperationCancellationMode.OnlyExclusive });
		}
		#endregion
		#region Private methods
		private void DeleteObjects(IOperationTracker reporter, MetadataFilteringExpression filteringExpression, SortingRule orderBy)
		{
			// The count is taken once, before deletion starts, and bounds the loop below; objects
			// that start matching later are not counted.
			var objectCount = _backupPresentation.GetBriefCollectionSummary(filteringExpression).ObjectCount;

			reporter.TotalWork = objectCount;

			var processedObjectCount = 0;
			// Example: 250 matches give pages of 100, 100 and 50, progress of 100, 200 and 250,
			// and then the loop ends; a stop request is checked only between pages.
			while (!reporter.ShouldStop && processedObjectCount < objectCount)
			{
				var page = _backupPresentation.FetchPage(PageSize, StartPosition, PageNumber, filteringExpression, orderBy);

				// Leaves the loop when fewer objects remain than were counted; otherwise the
				// processed count would never reach the total.
				if (page.Length == 0)
				{
					break;
				}

				_backupedObjectActionsExecuter.DeleteObjects(page);
				processedObjectCount += page.Length;
				reporter.WorkProcessed = processedObjectCount;
			}
		}
		#endregion
		#region Private Fields

		private const int PageSize = 100;
		private const int StartPosition = 0;
		private const int PageNumber = 1;

		private readonly ITrackableAsyncOperationPerformer _asyncOperationPerformer;
		private readonly IResourceProvider _resourceProvider;
		private readonly IBackupPresentation _backupPresentation;
		private readonly IBackupedObjectActionsExecuter _backupedObjectActionsExecuter;

		#endregion
	}
}
