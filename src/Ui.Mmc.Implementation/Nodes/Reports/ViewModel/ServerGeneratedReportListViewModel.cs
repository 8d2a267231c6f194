/*
 * Supplies the names of the servers whose generated reports are listed for the server installation
 * loaded from the configuration manager. When that installation is in a DAG cluster, every member
 * of the cluster is listed; otherwise only its own FQDN is.
 */
using System.Linq;

using Configuration.SecurityForExchange.ExchangeServer;

using Enterprise.Configuration;

using Ui.Mmc.Implementation.Nodes.Reports.Model;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public class ServerGeneratedReportListViewModel : GeneratedReportListViewModelBase
	{
		private readonly DagMembersEnumerator _dagMembersEnumerator;
		private readonly IConfigurationManager _configurationManager;

		public ServerGeneratedReportListViewModel(GeneratedReportListViewModelArguments arguments, DagMembersEnumerator dagMembersEnumerator, IConfigurationManager configurationManager)
			: base(arguments)
		{
			_dagMembersEnumerator = dagMembersEnumerator;
			_configurationManager = configurationManager;
		}

		protected override string[] GetReportHostServerNames()
		{
			// Loaded on each call rather than cached in a field.
			IServerProductInstallation3 serverProductInstallation = _configurationManager.Load<IServerProductInstallation3>();

			if (serverProductInstallation.ClusterType == ClusterAwareness.Interfaces.ClusterType.Dag)
			{
				// The cluster name is handed to the enumerator, whose member names become the host
				// list.
				return _dagMembersEnumerator.ListMembersOfDagCluster(serverProductInstallation.ClusterName).ToArray();
			}
			return new [] { serverProductInstallation.ServerFqdn };
		}
	}
}
