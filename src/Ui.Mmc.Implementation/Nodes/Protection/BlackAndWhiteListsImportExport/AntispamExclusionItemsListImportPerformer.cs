/*
 * Imports exclusion items from a file as one tracked background operation. The body reads every
 * item and drops those the validator finds among existing items or repeated within the file. It
 * hands any survivors to the caller's applyReadItems with the same tracker, then returns an
 * Action: a notice with the counts when something was dropped, otherwise Actions.DoNothing. A
 * failure in the body is rethrown as a HumanReadableException carrying the localized import error
 * text.
 */
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using System;
using System.Linq;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
	public sealed class AntispamExclusionItemsListImportPerformer<TItem> : IItemsListImportPerformer<TItem>
		where TItem : class
	{
		private readonly ITrackableAsyncOperationPerformer _trackableAsyncOperationPerformer;
		private readonly IResourceProvider _resourceProvider;
		private readonly IFileToIdentifiableListReader<TItem> _fileToIdentifiableListReader;
		private readonly IUserNotifier _notifier;

		public AntispamExclusionItemsListImportPerformer(IFileToIdentifiableListReader<TItem> fileToIdentifiableListReader, IUserNotifier notifier, 
			ITrackableAsyncOperationPerformer trackableAsyncOperationPerformer, IResourceProvider resourceProvider)
		{
			_fileToIdentifiableListReader = fileToIdentifiableListReader;
			_notifier = notifier;
			_trackableAsyncOperationPerformer = trackableAsyncOperationPerformer;
			_resourceProvider = resourceProvider;
		}

		public void Import(string filePath, IUniqueValueValidator<TItem> uniqueValueValidator, Action<TItem[], IOperationTracker> applyReadItems)
		{
			_trackableAsyncOperationPerformer.Execute(new AsyncOperation(_resourceProvider.GetString_BlackWhiteLists_Importing(), operationTracker => 
				ExceptionHandling.CriticalExceptionSafeHandle<Action>(
					() =>
					{
						var importedItems = _fileToIdentifiableListReader.ReadFromFile(filePath, operationTracker).ToArray();
						// Example: ten items read, three equal to existing items and two equal to
						// each other leave six unique items, so the notice reports four dropped
						// and six kept.
						var uniqueItems = uniqueValueValidator.GetUniqueItems(importedItems).Distinct(uniqueValueValidator.EqualityComparer).ToArray();
						// With nothing unique, applyReadItems is not called at all.
						if (uniqueItems.Any())
							applyReadItems(uniqueItems, operationTracker);
						if (uniqueItems.Length != importedItems.Length)
							return () => _notifier.Notify(System.Windows.Forms.MessageBoxIcon.Asterisk, _resourceProvider.GetString_BlackWhiteLists_ImportResult((importedItems.Length - uniqueItems.Length).ToString(), uniqueItems.Length.ToString()));
						return Actions.DoNothing;
					}, 
					exception => { throw new HumanReadableException(_resourceProvider.GetString_BlackWhiteLists_ImportError(), exception); })) 
			{ CancellationMode = OperationCancellationMode.PermitAndPostpone });
		}
	}
}
