/*
 * Toggler for on-demand mailbox scanning. It refuses to start while unsaved configuration changes
 * exist, and while it is disabled it prompts the user to choose objects to scan.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System.Windows.Forms;

	using Enterprise.Common.Localizing;
	using Enterprise.Configuration;
	using Enterprise.Ui.Mmc;
	using Enterprise.Ui.Mmc.Presentation.TaskManaging;

	public sealed class MailboxOnDemandScanningTogglerViewModel : MailboxScanningTogglerViewModelBase
	{
		private readonly IPersistenceManager _persistenceManager;
		private readonly IUserNotifier _userNotifier;

		public MailboxOnDemandScanningTogglerViewModel(
			IAsyncRemoteTaskOperator scanningTask,
			IResourceProvider resourceProvider,
			IPersistenceManager persistenceManager,
			IUserNotifier userNotifier) : base(scanningTask, resourceProvider)
		{
			_persistenceManager = persistenceManager;
			_userNotifier = userNotifier;
		}

		/// <summary>
		/// If the persistence manager holds pending changes, the user sees a warning asking to save
		/// the settings first, and the scan does not start.
		/// </summary>
		protected override bool IsScanningAllowed()
		{
			if (_persistenceManager.IsModified)
			{
				_userNotifier.Notify(
					MessageBoxIcon.Warning,
					ResourcesStringsResourceProviderHelper.GetString_OnDemandMailBoxScan_RequiredSettingsSaving(ResourceProvider));
				return false;
			}

			return true;
		}

		/// <summary>
		/// MailboxOnDemandScanningViewModel sets IsEnabled according to whether any objects to scan
		/// exist. When IsEnabled is false, the stopped-state text asks the user to choose objects;
		/// otherwise the text is empty.
		/// </summary>
		protected override string GetStoppedExecutionStateMessage()
		{
			return IsEnabled ?
				string.Empty :
				ResourcesStringsResourceProviderHelper.GetString_OnDemandMailBoxScan_ChooseObjectsForScanning(ResourceProvider);
		}
	}
}
