/*
 * Supplies a dialog-based requester with what the claim-not-spam request needs: a
 * ClaimNotSpamRequestView, a ClaimNotSpamRequestViewModel built around the proposed editing
 * object, and the rule that a successful dialog yields that view model's edited object. The dialog
 * caption and the view model's texts both come from the same resource provider, and edited view
 * models travel through the blocking queue handed to the base.
 */
using System.Windows;

using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Ui.Mmc.Presentation.Dialogs;

using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.View
{
    public class SendClaimNotSpamSenderAddressRequester : DialogBasedRequesterBase<ClaimNotSpamRequestEditingObject, ClaimNotSpamRequestViewModel>
    {
        public SendClaimNotSpamSenderAddressRequester(
            IResourceProvider resourceProvider, IDataEditDialogPresenter dataEditDialogPresenter,
            IBlockingQueue<EditingViewModel<ClaimNotSpamRequestViewModel>> editsQueue) :
                base(resourceProvider.GetString_Backup_SendNotSpam_Agreement_DialogCaption(), editsQueue, dataEditDialogPresenter)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Whatever is proposed goes straight to the view model, including the default null.
        /// </summary>
        protected override ClaimNotSpamRequestViewModel CreateViewModel(ClaimNotSpamRequestEditingObject proposedEntityObject = null)
        {
            return new ClaimNotSpamRequestViewModel(proposedEntityObject, _resourceProvider);
        }

        protected override FrameworkElement CreateView()
        {
            return new ClaimNotSpamRequestView();
        }

        protected override ClaimNotSpamRequestEditingObject GetSuccessResult(ClaimNotSpamRequestViewModel viewModel)
        {
            return viewModel.EditingObject;
        }

        private readonly IResourceProvider _resourceProvider;
    }
}
