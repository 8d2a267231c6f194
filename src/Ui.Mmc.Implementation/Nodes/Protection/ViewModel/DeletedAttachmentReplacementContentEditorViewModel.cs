/*
 * Drives a modal editor for the text that replaces deleted attachments. ShowDialog builds a
 * Windows Forms host, creates the view model with that host's closer, binds the WPF view and shows
 * it. The host is disposed when the dialog returns. The body is loaded in denormalized form. OK
 * writes it back only if it differs from the stored content, closing with OK, and otherwise closes
 * with Cancel. A reset command copies in the default content.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Windows;
	using System.Windows.Forms;
	using System.Windows.Input;

	using global::Configuration.SecurityForExchange;

	using Enterprise.Common;
	using Enterprise.Common.Localizing;
	using Enterprise.Common.Mailing;
	using Enterprise.Ui.Mmc;
	using Enterprise.Ui.Mmc.Presentation;
	using Enterprise.Ui.Mmc.Presentation.Dialogs;
	using Enterprise.Ui.Mmc.Presentation.Dialogs.Closers;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Represents a view model of AvSettings_DeletedAttachmentsReplacementTemplate string.
	/// </summary>
	public class DeletedAttachmentReplacementContentEditorViewModel : ViewModelBase, ICancelableViewModel
	{
		private string _body;

		private DeletedAttachmentReplacementContentEditorViewModel(IReplacementFileContent antivirusReplacementFileContentSubset, IDialogCloser dialogCloser, IResourceProvider resourceProvider, IHelpExecuter helpExecuter, IReplacementFileContent defaultAntivirusReplacementFileContentSubset)
		{
			HelpExecuter = helpExecuter;

			// The Body setter calls Equals on the incoming value, so Body must never be assigned
			// null. This includes whatever Denormalize returns here.
			Body = MessageBodyFormatter.Denormalize(antivirusReplacementFileContentSubset.Content);

			ApplyDefaultSettingsCommand = new RelayCommand(
				_ =>
				{
					// The default content is assigned and compared as-is, without passing through
					// Denormalize.
					Body = defaultAntivirusReplacementFileContentSubset.Content;
				},
				_ => !Body.Equals(defaultAntivirusReplacementFileContentSubset.Content, StringComparison.Ordinal));

			CancelCommand = new RelayCommand(_ => dialogCloser.CloseWithResult(DialogResult.Cancel));
			// OK stays disabled while any validated property fails, for example while Body is
			// blank.
			OkCommand = new RelayCommand(_ => OnOkCommand(antivirusReplacementFileContentSubset, dialogCloser), _ => IsValidationSucceeded);

			AddValidatedProperty(() => Body, () => Body.IsNotBlank(), resourceProvider.GetString_AvSettings_DeletedAttachmentsReplacementContentTemplate_CannotBeEmpty());
		}

		#region Properties

		public string Body
		{
			get
			{
				return _body;
			}

			set
			{
				// An ordinal match returns early, so assigning the same text raises no change
				// notifications.
				if (value.Equals(_body, StringComparison.Ordinal))
				{
					return;
				}

				_body = value;
				OnPropertiesChanged();
			}
		}

		public IHelpExecuter HelpExecuter { get; }

		public ICommand ApplyDefaultSettingsCommand { get; }

		public ICommand CancelCommand { get; }

		public ICommand OkCommand { get; }

		public bool HasError => !ValidationInformation.IsValid;

		public string ErrorMessage => ValidationInformation.ErrorText;

		#endregion

		public static void ShowDialog(IResourceProvider resourceProvider, IHelpExecuter helpExecuter, IDialogPresenter dialogPresenter, IReplacementFileContent replacementFileContent, IReplacementFileContent defaultReplacementFileContent)
		{
			// The using block disposes the host window after the modal ShowDialog call returns.
			using (var windowsFormHostingWpfView = new CancelableWindowsFormHostingWpfView(resourceProvider.GetString_AvSettings_DeletedAttachmentsReplacementContentTemplate_Title())
			{
				MaximizeBox = false,
				MinimizeBox = false
			})
			{
				var viewModel = new DeletedAttachmentReplacementContentEditorViewModel(replacementFileContent, windowsFormHostingWpfView.DialogCloser, resourceProvider, helpExecuter, defaultReplacementFileContent);

				windowsFormHostingWpfView.Initialize(
					new Ui.Mmc.Implementation.Nodes.Protection.View.DeletedAttachmentReplacementContentEditorView { DataContext = viewModel },
					viewModel);

				dialogPresenter.ShowDialog(windowsFormHostingWpfView);
			}
		}

		private void OnOkCommand(IReplacementFileContent antivirusReplacementFileContentSubset, IDialogCloser dialogCloser)
		{
			// The comparison is made against the denormalized stored text, because Body started in
			// that form. If the user opens the dialog and presses OK without edits, the strings
			// match, the content is not touched and the result is Cancel.
			var denormalizedBody = MessageBodyFormatter.Denormalize(antivirusReplacementFileContentSubset.Content);
			var isUpdated = !denormalizedBody.Equals(Body, StringComparison.Ordinal);
			if (isUpdated)
			{
				// The edited text is stored exactly as typed, with no normalizing step.
				antivirusReplacementFileContentSubset.Content = Body;
			}

			dialogCloser.CloseWithResult(isUpdated ? DialogResult.OK : DialogResult.Cancel);
		}
	}
}
