/*
 * Models a rule condition whose value is a list of addresses. The list is edited in a data-edit
 * dialog and shown as a single quoted, semicolon-separated string. One stored handler is attached
 * to each item's PropertyChanged, so any change to an item, such as an address being resolved,
 * raises this view model's property notifications. The edit command detaches the handler, shows
 * the dialog, refreshes, then reattaches it to whatever items exist afterwards. Unselect clears
 * the condition flag through the base class and empties both the raw address list and the editable
 * list's items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Common.Collections;
using Enterprise.Common.Threading;
using Ui.Mmc.Implementation.Controls.AdObjectsEditableList;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public abstract class AddressesConditionViewModel : BooleanConditionViewModel
    {
        private readonly AdObjectsEditableListViewModel _addressesViewModel;
        private readonly IList<IScanExcludedItem> _addresses;
        private readonly PropertyChangedEventHandler _addressResolvedEventHandler;

        protected AddressesConditionViewModel(
            string description,
            string menuName,
            IList<IScanExcludedItem> addresses, 
            IDataEditDialogPresenter dataEditDialogPresenter,
            IBlockingQueue<EditingViewModel<AdObjectsEditableListViewModel>> editStartedQueue,
            AdObjectsEditableListViewModel addressesViewModel,
            string caption,
            Action<bool> setter, 
            Func<bool> getter)
            : base(description, menuName, setter, getter)
        {
            _addresses = addresses;
            _addressesViewModel = addressesViewModel;
            // The handler is kept in a field so the same delegate instance can later be removed
            // with -=. A fresh lambda at each call would not match the subscribed one and would
            // never unsubscribe.
            _addressResolvedEventHandler = (_, __) => OnPropertiesChanged();
            SubscribeToAddressesResolving();

            EditAddressesCommand = new CommandSkeleton(() =>
            {
                // Detaching before the dialog and reattaching afterwards means items present both
                // before and after editing end up with exactly one subscription. Items added while
                // editing also pick up the handler.
                UnsubscribeFromAddressesResolving();
                var view = new AdObjectsEditableList
                {
                    DataContext = _addressesViewModel,
                    MaxHeight = 300,
                    MinHeight = 300,
                    MinWidth = 400,
                    MaxWidth = 400
                };

                dataEditDialogPresenter.EditData(caption, _addressesViewModel, view, x => { }, editStartedQueue);
                OnPropertiesChanged();
                SubscribeToAddressesResolving();
            });
        }
        
        public ICommand EditAddressesCommand { get; }

        /// <summary>
        /// Every item must be a ScanExcludedUserViewModel, or Cast throws InvalidCastException when
        /// this is read. For example, items formatted as a and b give "a"; "b" with each value in
        /// double quotes.
        /// </summary>
        public string AllAddresses =>
            _addressesViewModel.Items
                .Cast<ScanExcludedUserViewModel>()
                .JoinToString("; ", address => "\"" + address.FormattedValue + "\"");

        /// <summary>
        /// The base call writes false through the condition's setter. The two Clear calls then drop
        /// the stored addresses and the items the editor shows.
        /// </summary>
        public override void Unselect()
        {
            base.Unselect();
            _addresses.Clear();
            _addressesViewModel.Items.Clear();
        }

        private void SubscribeToAddressesResolving()
        {
            foreach (var viewModel in _addressesViewModel.Items.Cast<ViewModelBase>())
            {
                viewModel.PropertyChanged += _addressResolvedEventHandler;
            }
        }

        private void UnsubscribeFromAddressesResolving()
        {
            foreach (var viewModel in _addressesViewModel.Items.Cast<ViewModelBase>())
            {
                viewModel.PropertyChanged -= _addressResolvedEventHandler;
            }
        }
    }
}
