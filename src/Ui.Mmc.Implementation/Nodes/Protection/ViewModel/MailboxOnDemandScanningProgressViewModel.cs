/*
 * Binds the shared mailbox scanning progress view model to the on-demand scanning subset. Every
 * status refresh loads IOnDemandScanningInformationSubset from configuration. All display logic
 * and refresh behaviour live in the base class.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common.Localizing;
	using Enterprise.Common.Threading;
	using Enterprise.Configuration;
	using Enterprise.Ui.Mmc.Presentation.TaskManaging;

	public sealed class MailboxOnDemandScanningProgressViewModel : MailboxScanningProgressViewModel<IOnDemandScanningInformationSubset>
	{
		public MailboxOnDemandScanningProgressViewModel(IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IAsyncRemoteTaskOperator scanningTask, IConfigurationLoader configurationLoader, IResourceProvider resourceProvider, IMailboxScanningInformationBase scanningInformation)
			: base(jobExecuter, uiJobExecuter, scanningTask, configurationLoader, resourceProvider, scanningInformation)
		{
		}
	}
}
