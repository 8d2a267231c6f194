/*
 * Supplies a dialog-based requester with the view, view model and result for the
 * send-to-custom-addresses request. The caption is read from the resource provider once, in the
 * constructor, and the same provider is kept so each new view model can localize its own texts. A
 * successful dialog hands back the view model's EditingObject.
 */
using System.Windows;

using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Ui.Mmc.Presentation.Dialogs;

using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
	public class SendToCustomAddressesDataRequester : DialogBasedRequesterBase<SendToCustomAddressesRequestEditingObject, SendToCustomAddressesRequestViewModel>
	{
		public SendToCustomAddressesDataRequester(
			IResourceProvider resourceProvider,
			IBlockingQueue<EditingViewModel<SendToCustomAddressesRequestViewModel>> editsQueue,
			IDataEditDialogPresenter dataEditDialogPresenter) :
				base(resourceProvider.GetString_Backup_SendToCustomAddresses_DialogCaption(), editsQueue, dataEditDialogPresenter)
		{
			_resourceProvider = resourceProvider;
		}

		protected override FrameworkElement CreateView()
		{
			return new SendToCustomAddressesRequestView();
		}

		/// <summary>
		/// Null is allowed and is passed through unchanged.
		/// </summary>
		protected override SendToCustomAddressesRequestViewModel CreateViewModel(SendToCustomAddressesRequestEditingObject proposedEntityObject = null)
		{
			return new SendToCustomAddressesRequestViewModel(proposedEntityObject, _resourceProvider);
		}

		protected override SendToCustomAddressesRequestEditingObject GetSuccessResult(SendToCustomAddressesRequestViewModel viewModel)
		{
			return viewModel.EditingObject;
		}

		private readonly IResourceProvider _resourceProvider;
	}
}
