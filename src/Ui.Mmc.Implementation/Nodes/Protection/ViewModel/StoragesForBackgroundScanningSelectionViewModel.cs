/*
 * Builds two checkable lists of Exchange stores, private (local) and public, so the user can
 * toggle background virus scanning per store. Two inputs come through setters: the stores subset
 * and the global store-states object. Each assignment calls UpdateStorageViewModels, which does
 * nothing until both inputs are non-null and then replaces both lists with new ones. Each list
 * item carries a callback that writes the checkbox change into GlobalExchangeStoreStates through
 * GlobalExchangeStoreStatesHelper, so the lists keep no separate copy of the scan flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;
using Enterprise.Configuration.ClientHolder.Helpers;
using Enterprise.Configuration.Persistence;
using Enterprise.Ui.Mmc.Presentation.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using JetBrains.Annotations;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public sealed class StoragesForBackgroundScanningSelectionViewModel : ViewModelBase
	{
		private CheckableItemsListViewModel _privateStorages;
		private CheckableItemsListViewModel _publicStorages;
		private IStoragesSubset _exchangeStorages;
		private IGlobalExchangeStoreStates2 _globalExchangeStoreStates;
		private readonly ISubsetTypeManager _subsetTypeManager;
		private readonly IResourceProvider _resourceProvider;

		public StoragesForBackgroundScanningSelectionViewModel(IResourceProvider resourceProvider, ISubsetTypeManager subsetTypeManager)
		{
			_resourceProvider = resourceProvider;
			_subsetTypeManager = subsetTypeManager;
			// Empty lists give bindings an object to use before both inputs are assigned.
			PublicStorages = new CheckableItemsListViewModel();
			PrivateStorages = new CheckableItemsListViewModel();
		}

		public CheckableItemsListViewModel PrivateStorages
		{
			get
			{
				return _privateStorages;
			}

			private set
			{
				// The reference check skips the change notification when the same instance is
				// assigned again.
				if (value == _privateStorages)
				{
					return;
				}

				_privateStorages = value;
				InvokePropertyChanged(() => PrivateStorages);
			}
		}

		public CheckableItemsListViewModel PublicStorages
		{
			get
			{
				return _publicStorages;
			}

			private set
			{
				if (value == _publicStorages)
				{
					return;
				}

				_publicStorages = value;
				InvokePropertyChanged(() => PublicStorages);
			}
		}

		public IStoragesSubset ExchangeStorages
		{
			get
			{
				return _exchangeStorages;
			}

			set
			{
				// Null is rejected here, unlike GlobalExchangeStoreStates, which may be null.
				Guard.CheckNotNull(value, "new ExchangeStorages value");

				// Reassigning the same subset instance does not rebuild the lists.
				if (value == _exchangeStorages)
				{
					return;					
				}
				
				_exchangeStorages = value;
				UpdateStorageViewModels();
			}
		}

		[CanBeNull]
		public IGlobalExchangeStoreStates2 GlobalExchangeStoreStates
		{
			[NullIsOk]
			get
			{
				return _globalExchangeStoreStates;
			}

			set
			{
				// No equality check here, so every assignment rebuilds the lists, even when the
				// same instance is assigned again.
				_globalExchangeStoreStates = value;
				UpdateStorageViewModels();
			}
		}

		private void UpdateStorageViewModels()
		{
			if (ExchangeStorages == null || GlobalExchangeStoreStates == null)
			{
				return;
			}

			// Local stores go to the private list and public stores to the public list. New list
			// objects are built each time, so checked states are read fresh from
			// GlobalExchangeStoreStates.
			PrivateStorages = new CheckableItemsListViewModel(
				_resourceProvider.GetString_AvSettings_MailStorages(),
				_resourceProvider.GetString_AvSettings_AllStorages(),
				GetSortedExchangeStorageViewModels(ExchangeStoreType.Local).ToArray());
			PublicStorages = new CheckableItemsListViewModel(
				_resourceProvider.GetString_AvSettings_PublicStorages(),
				_resourceProvider.GetString_AvSettings_AllMailBoxes(),
				GetSortedExchangeStorageViewModels(ExchangeStoreType.Public).ToArray());
		}

		private IEnumerable<CheckableItemViewModel> GetSortedExchangeStorageViewModels(ExchangeStoreType storageType)
		{
			// Sorted by caption first; IsChecked only orders items that share a caption, with
			// unchecked (false) before checked (true).
			return
				GetExchangeStorageViewModels(storageType)
					.OrderBy(storage => storage.LocalizedCaption)
					.ThenBy(storage => storage.IsChecked);
		}

		private IEnumerable<CheckableItemViewModel> GetExchangeStorageViewModels(ExchangeStoreType storageType)
		{
			IList<IExchangeStore> stores = ExchangeStorages.Stores;

			// Keeps indexes into the full Stores list, not positions within the filtered sequence,
			// because the toggle callback looks the store up by that index.
			IEnumerable<int> storageIndexes =
				stores.Select((store, index) => new { Index = index, Store = store })
					.Where(item => item.Store.StoreType == storageType)
					.Select(item => item.Index);

			// Each caption is the owning server and the store name joined by a backslash. For
			// example, server SRV1 and store DB1 give SRV1\DB1.
			return
				storageIndexes
					.Select(index => new
					                 {
						                 index,
						                 store = stores[index]
					                 })
					.Select(e => new CheckableItemViewModel(
						             isChecked => SetVirusScanEnabled(stores, e.index, isChecked),
						             e.store.OwningServer + @"\" + e.store.StoreName,
						             IsVirusScanEnabledForStore(e.store)));
		}

		private bool IsVirusScanEnabledForStore(IExchangeStore store)
		{		
			return GlobalExchangeStoreStatesHelper.IsScanningEnabledForStore(GlobalExchangeStoreStates, store);
		}

		private void SetVirusScanEnabled(IList<IExchangeStore> stores, int index, bool newValue)
		{			
			// The checkbox's new value becomes the store's scan flag in the global states object.
			// The subset type manager is passed along to the helper.
			GlobalExchangeStoreStatesHelper.SetScanningEnabledForStore(GlobalExchangeStoreStates, _subsetTypeManager, stores[index], newValue);
		}
	}
}
