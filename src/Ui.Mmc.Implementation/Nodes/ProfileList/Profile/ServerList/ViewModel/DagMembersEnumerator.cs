/*
 * Finds the servers that belong to one database availability group. It loads the server
 * installation list from the configuration manager and keeps installations whose cluster type is
 * DatabaseAvailabilityGroup and whose cluster name matches. It returns their FQDNs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ClusterAwareness.Interfaces;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.GlobalStorage;
using Enterprise.Common;
using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ServerList.ViewModel
{
	public sealed class DagMembersEnumerator
	{
		public DagMembersEnumerator(IConfigurationManager configurationManager)
		{
			AdvancedGuard.CheckValuesNotNull(new { configurationManager });

			this._configurationManager = configurationManager;
		}

		public ReadOnlyCollection<string> ListMembersOfDagCluster(string dagClusterName)
		{
			AdvancedGuard.CheckValuesNotNull(new { dagClusterName });

			// Only the local subsets of the installation list are searched. The result is a new
			// read-only list, which is empty when nothing matches.
			return this._configurationManager
				.Load<IServerProductInstallationList3>()
				.To<IGlobalListSubset<IServerProductInstallation3>>()
				.LocalSubsets
				.Where(installation => InstallationOnDagCluster(installation, dagClusterName))
				.Select(installation => installation.ServerFqdn)
				.ToList()
				.AsReadOnly();
		}

		static private bool InstallationOnDagCluster(IServerProductInstallation3 installation, string dagClusterName)
		{
			// The name match ignores case, so "DAG01" and "dag01" name the same group.
			return installation.ClusterType == ClusterType.DatabaseAvailabilityGroup && installation.ClusterName.Equals(dagClusterName, StringComparison.OrdinalIgnoreCase);
		}

		readonly IConfigurationManager _configurationManager;
	}
}
