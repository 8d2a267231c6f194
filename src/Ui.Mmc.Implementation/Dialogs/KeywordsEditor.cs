/*
 * Edits an attachment-filtering keyword list on a clone, so the original changes only through the
 * presenter's callback. The subset type manager, cast to IObjectCreator, makes the clone and is
 * also handed to the keyword view model. The callback then replaces the original list's content
 * with the Model object of each item in the view model.
 */
using System.Linq;
using System.Windows;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Ui.Mmc.Implementation.Nodes.Protection.View;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Dialogs
{
	public class KeywordsEditor
	{
		private readonly IResourceProvider _resourceProvider;
		private readonly IBlockingQueue<EditingViewModel<KeywordListViewModel>> _editStartedQueue;
		private readonly SubsetEditableListViewModelParameters _editListParams;
		private readonly ISubsetTypeManager _subsetTypeManager;
		private readonly IDataEditDialogPresenter _dataEditDialogPresenter;

		public KeywordsEditor(IResourceProvider resourceProvider,
			IDataEditDialogPresenter dataEditDialogPresenter,
			IBlockingQueue<EditingViewModel<KeywordListViewModel>> editStartedQueue,
			SubsetEditableListViewModelParameters editListParams,
			ISubsetTypeManager subsetTypeManager)
		{
			_resourceProvider = resourceProvider;
			_editStartedQueue = editStartedQueue;
			_editListParams = editListParams;
			_subsetTypeManager = subsetTypeManager;
			_dataEditDialogPresenter = dataEditDialogPresenter;
		}

		public void Edit(IEntityListSettings<IAttachmentFilteringKeyword> keywords)
		{
			// The explicit cast throws InvalidCastException if the injected manager does not
			// implement IObjectCreator.
			IEntityListSettings<IAttachmentFilteringKeyword> clonedKeywords =
				((IObjectCreator)_subsetTypeManager).CloneObject(keywords);
			// The view model works on the clone, not on keywords.
			var viewModel = new KeywordListViewModel(_editListParams, _subsetTypeManager) { Model = clonedKeywords };
			viewModel.Init();

			// The callback fills keywords.List, replacing its content, with the Model of each item
			// in the captured viewModel, and ignores its own parameter.
			_dataEditDialogPresenter.EditData(_resourceProvider.GetString_KeywordsEditor_DialogCaption(),
				viewModel,
				new StringItemEditorView { DataContext = viewModel },
				model => keywords.List.ReplaceContentWithRange(
					viewModel.Items.Select(item => item.Model).ToList()),
				_editStartedQueue);
		}
	}
}
