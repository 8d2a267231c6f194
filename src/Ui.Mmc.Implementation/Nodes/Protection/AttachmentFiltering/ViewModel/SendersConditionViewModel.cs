/*
 * A sender-address condition that adds no behaviour to AddressesConditionViewModel and passes
 * every constructor argument through unchanged. The addresses, editable list, caption and
 * accessors supplied by the caller determine what it displays, edits and clears when unselected.
 */
using System;
using System.Collections.Generic;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Common.Threading;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Enterprise.Ui.Mmc.Presentation.Dialogs;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class SendersConditionViewModel : AddressesConditionViewModel
    {
        public SendersConditionViewModel(
            string description, 
            string menuName, 
            IList<IScanExcludedItem> addresses, 
            IDataEditDialogPresenter dataEditDialogPresenter, 
            IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> editStartedQueue,
            AdObjectsEditableListViewModel addressesViewModel,
            string caption,
            Action<bool> setter, 
            Func<bool> getter)
            : base(description, menuName, addresses, dataEditDialogPresenter, editStartedQueue, addressesViewModel, caption, setter, getter)
        {
        }
    }
}
