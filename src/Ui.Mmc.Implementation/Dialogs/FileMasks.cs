/*
 * Edits a list of attachment name patterns in a dialog. Each pattern is wrapped as a StringItem
 * inside a list adapter, and the editable view model is initialized over that adapter. The
 * presenter's callback then replaces the caller's list with the strings held by the view model's
 * items at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration.Subsets;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Ui.Mmc.Implementation.Nodes.Protection.View;

namespace Ui.Mmc.Implementation.Dialogs
{
	public sealed class FileMasksEditor : IFileMasksEditor
	{
		private readonly IResourceProvider _resourceProvider;
		private readonly IBlockingQueue<EditingViewModel<EditableItemsViewModel>> _editStartedQueue;
		private readonly EditableListViewModelParameters _editListParams;
		private readonly IDataEditDialogPresenter _dataEditDialogPresenter;

		public FileMasksEditor(IResourceProvider resourceProvider,
			IDataEditDialogPresenter dataEditDialogPresenter,
			IBlockingQueue<EditingViewModel<EditableItemsViewModel>> editStartedQueue,
			EditableListViewModelParameters editListParams)
		{
			_resourceProvider = resourceProvider;
			_editStartedQueue = editStartedQueue;
			_editListParams = editListParams;
			_dataEditDialogPresenter = dataEditDialogPresenter;
		}

		public void Edit(IList<String> namePatterns)
		{
			var viewModel = new EditableItemsViewModel(_editListParams);

			// The adapter gets a fresh list of wrappers, so namePatterns itself stays untouched
			// until the callback copies the items back.
			viewModel.Model = new ListToEntityListSettingsAdapter<StringItem>(
					namePatterns.Select(p => new StringItem(p)).ToList());
			// Init is called only after Model has been assigned.
			viewModel.Init();

			// The callback uses the captured viewModel, not its model parameter, and unwraps each
			// item through Model.Item.
			_dataEditDialogPresenter.EditData(_resourceProvider.GetString_FileMaskEditor_AttachmentNameMask(),
				viewModel, new StringItemEditorView { DataContext = viewModel },
				model => namePatterns.ReplaceContentWithRange(
					viewModel.Items.Select(item => item.Model.Item).ToList()),
				_editStartedQueue);
		}
	}
}
