/*
 * Opens an edit dialog for choosing recognized file formats. It widens the caller's UInt32 format
 * codes into a new UInt64 list, which becomes the view model's FileTypes alongside the full
 * recognized-format hierarchy. The presenter receives a callback that writes that same widened
 * list back into the caller's collection, narrowed to UInt32.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.AttachedProperties;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Dialogs
{
	public sealed class FileFormatsChooseDialog : IFileFormatsChooseDialog
	{
		private readonly IResourceProvider _resourceProvider;
		private readonly IRecognizedFormatsHierarchyProvider _formatsHierarchyProvider;
		private readonly IBlockingQueue<EditingViewModel<FileTypesViewModel>> _editStartedQueue;
		private readonly IDataEditDialogPresenter _dataEditDialogPresenter;

		public FileFormatsChooseDialog(IResourceProvider resourceProvider, IDataEditDialogPresenter dataEditDialogPresenter,
			IBlockingQueue<EditingViewModel<FileTypesViewModel>> editStartedQueue,
			IRecognizedFormatsHierarchyProvider formatsHierarchyProvider)
		{
			_resourceProvider = resourceProvider;
			_formatsHierarchyProvider = formatsHierarchyProvider;
			_editStartedQueue = editStartedQueue;
			_dataEditDialogPresenter = dataEditDialogPresenter;
		}

		public void ChooseRecognizedFormats(IList<UInt32> chosenFormats)
		{
			// A new list is built here, so the caller's chosenFormats changes only when the
			// callback below runs.
			var filteredFormats = chosenFormats.Select(item => (UInt64)item).ToList();

			var model = new FileTypesViewModel
			{
				RecognizedFormats = _formatsHierarchyProvider.GetFormats(),
				FileTypes = filteredFormats
			};
			var view = new FileFormatsChoosePanel { DataContext = model };

			// Ties the panel to its help topic key.
			HelpTopic.SetHelpTopic(view, "AvSettings_AttachmentsFileTypeEditor");

			// The callback reads filteredFormats rather than its model parameter, casts each value
			// back to UInt32, and replaces the content of chosenFormats. The started-editing queue
			// is passed straight through to the presenter.
			_dataEditDialogPresenter.EditData(_resourceProvider.GetString_FileTypeSelection_SelectionDialogTitle(),
				model, view,
				m => chosenFormats.ReplaceContentWithRange(filteredFormats.Select(f => (UInt32)f).ToList()),
				_editStartedQueue);
		}
	}
}
