/*
 * Edits one antispam whitelist item, which is an email entry, an Active Directory user or group,
 * or an IP address, with the item type held on the model. Each type toggle sets the model type and
 * clears both the entered value and the displayed directory name. Picking a directory object
 * stores its GUID as the item value at once. The display name is then resolved in a tracked
 * background operation, and the name and the user-or-group type are marshalled back through the UI
 * job executer. IP entries must pass a regular expression and a subnet mask parser.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Configuration.SecurityForExchange.Antispam.Engine;
using Enterprise.Common;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Common.ActiveDirectory;
using Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	public sealed class WhitelistItemEditDialogViewModel : ExclusionsItemEditDialogViewModel<IAntispamWhitelistItem>
	{
		/// <summary>
		/// Holds the display name shown for a directory item, not the stored item value.
		/// </summary>
		private string _activeDirectoryItemName = string.Empty;
		private readonly IAdObjectPicker _adObjectPicker;
		private readonly TrackableAsyncOperationPerformer _asyncOperationPerformer;
		private readonly IUiJobExecuter _uiJobExecuter;
		private readonly IDirectoryEntryFactory _directoryEntryFactory;

		public WhitelistItemEditDialogViewModel(IAntispamWhitelistItem item, IAdObjectPicker adObjectPicker, IResourceProvider resourceProvider,
			string activeDirectoryItemName, TrackableAsyncOperationPerformer asyncOperationPerformer, IDirectoryEntryFactory directoryEntryFactory,
			IUiJobExecuter uiJobExecuter,
			IUniqueValueValidator<IAntispamWhitelistItem> uniqueValueValidator)
			: base(item, resourceProvider, uniqueValueValidator)
		{
			_adObjectPicker = adObjectPicker;
			_asyncOperationPerformer = asyncOperationPerformer;
			_directoryEntryFactory = directoryEntryFactory;
			_uiJobExecuter = uiJobExecuter;

			var subnetMaskParser = new BusinessRules.Antispam.PreprocessFilters.SenderIpFilter.SubnetMaskParser();
			AddValidatedProperty(() => UseIPType, () => !UseIPType || (Regex.IsMatch(ItemValue, @"^(([01]?\d{1,2}|2[0-4]\d|25[0-5])\.){3}([01]?\d{1,2}|2[0-4]\d|25[0-5])(/([12]?\d|3[0-2]))?$|^$") && subnetMaskParser.TryParse(ItemValue,out _)),
				ResourceProvider.GetString_Antispam_NotAValidIp());

			PickAdObjectCommand = new CommandSkeleton(PickAdItem);
			ActiveDirectoryItemName = activeDirectoryItemName;
		}

		public ICommand PickAdObjectCommand { get; private set; }

		public bool IsMassMailExclusionOnly
		{
			get
			{
				return Model.IsMassMailExclusionOnly;
			}
			set
			{
				Model.IsMassMailExclusionOnly = value;
				OnThisPropertyChanged();
			}
		}

		public bool UseEmailType
		{
			get
			{
				return Model.ItemType == AntispamWhitelistItemType.Email;
			}
			set
			{
				if (UseEmailType == value)
				{
					return;
				}

				// The item value and directory name are cleared so text from the previous type
				// does not carry over to the new one.
				Model.ItemType = AntispamWhitelistItemType.Email;
				ClearItemInput();
				OnPropertiesChanged();
			}
		}
		public bool UseActiveDirectoryType
		{
			get
			{
				return Model.ItemType.IsAdType();
			}
			set
			{
				if (UseActiveDirectoryType == value)
				{
					return;
				}

				// Choosing the directory option starts as AdUser; PickAdItem may later switch the
				// type to AdGroup.
				Model.ItemType = AntispamWhitelistItemType.AdUser;
				ClearItemInput();
				OnPropertiesChanged();
			}
		}


		public bool UseIPType
		{
			get
			{
				return Model.ItemType == AntispamWhitelistItemType.IP;
			}
			set
			{
				if (UseIPType == value)
				{
					return;
				}

				Model.ItemType = AntispamWhitelistItemType.IP;
				ClearItemInput();
				OnPropertiesChanged();

			}
		}

		public string ActiveDirectoryItemName
		{
			get
			{
				return _activeDirectoryItemName;
			}
			set
			{
				_activeDirectoryItemName = value;
				OnThisPropertyChanged();
			}
		}

		protected override string RecordShouldNotBeEmptyText
		{
			get { return ResourceProvider.GetString_AntispamWhitelist_RecordItemShouldNotBeEmpty(); }
		}

		private void ClearItemInput()
		{
			ItemValue = string.Empty;
			ActiveDirectoryItemName = string.Empty;	
		}


		private void PickAdItem()
		{
			ObjectSelection objectSelection =
				SelectActiveDirectoryObjectHelper.PickAdItems(_adObjectPicker, multiSelect: false).SingleOrDefault();

			// If nothing is picked, the item is left unchanged.
			if (objectSelection == null)
			{
				return;
			}

			// The GUID, not the name, becomes the item value. It is set before the background
			// lookup starts, because the lookup reads it back from ItemValue.
			ItemValue = SelectActiveDirectoryObjectHelper.GetGuid(objectSelection).ToString();

			_asyncOperationPerformer.Execute(ResourceProvider.GetString_AntispamWhitelist_ResolveActiveDirectoryDisplayNameCaption(),
				() =>
				{
					// Runs inside the background operation; whatever string comes back is shown as
					// the directory name.
					string adDisplayName = _directoryEntryFactory.GetDisplayNameWithDomainOrErrorMessage(ItemValue, ResourceProvider);
					// The property and model updates are passed to the UI job executer rather than
					// made on the background thread.
					_uiJobExecuter.Await(() =>
					{
						ActiveDirectoryItemName = adDisplayName;

						// Containers are recorded as AdGroup and other objects as AdUser.
						// OnPropertiesChanged then refreshes the type toggles.
						Model.ItemType = objectSelection.IsContainer() ? AntispamWhitelistItemType.AdGroup : AntispamWhitelistItemType.AdUser;
						OnPropertiesChanged();
					});
				});
		}
	}
}
