/*
 * Toggler for background mailbox scanning that always lets a scan start and shows no message while
 * the scan is stopped.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using Enterprise.Common.Localizing;
	using Enterprise.Ui.Mmc.Presentation.TaskManaging;

	public sealed class MailboxBackgroundScanningTogglerViewModel : MailboxScanningTogglerViewModelBase
	{
		public MailboxBackgroundScanningTogglerViewModel(
			IAsyncRemoteTaskOperator scanningTask,
			IResourceProvider resourceProvider) : base(scanningTask, resourceProvider)
		{
		}

		protected override bool IsScanningAllowed()
		{
			return true;
		}

		protected override string GetStoppedExecutionStateMessage()
		{
			return string.Empty;
		}
	}
}
