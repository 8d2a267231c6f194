/*
 * Reads a server's deployment information through its settings service and keeps a per-server copy
 * in the connected-server details list of the configuration. RetrieveDeploymentInformation fetches
 * the current data and loads the stored copy. It writes back only when the component ids differ,
 * and returns the fetched data either way. Server names are matched ordinally and
 * case-insensitively, so "SRV1" and "srv1" share one entry.
 */
using System;
using System.Linq;

using Configuration.SecurityForExchange;

using Enterprise.Common.Services;
using Enterprise.Common.Threading;
using Enterprise.Configuration;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Configuration.Subsets.Subsets;
using Enterprise.Configuration.Transport;

namespace Ui.Mmc.Implementation.ConnectionManagement
{
	[Concurrent]
	public sealed class ServerDeploymentInformationRetriever
	{
		private readonly IConfigurationManager _configurationManager;
		private readonly IXmlSubsetSerializerProvider _serializerProvider;
		private readonly IObjectCreator _objectCreator;

		public ServerDeploymentInformationRetriever(
			IConfigurationManager configurationManager,
			IXmlSubsetSerializerProvider serializerProvider, 
			IObjectCreator objectCreator)
		{
			_configurationManager = configurationManager;
			_serializerProvider = serializerProvider;
			_objectCreator = objectCreator;
		}

		public IDeploymentInformation RetrieveDeploymentInformation(string serverName, IProvider provider)
		{
			var fetched = FetchServerDeploymentInformation(provider);

			var cached = GetCachedServerDeploymentInformation(serverName);

			// Skipping the save when the ids match avoids a configuration write on every
			// connection.
			if (!EquivalentDeploymentInformation(cached, fetched))
			{
				SaveServerDeploymentInformation(serverName, fetched);
			}

			return fetched;
		}

		/// <summary>
		/// Compares only sorted component ids, so order is ignored but counts matter. For example,
		/// ids {B, A} and {A, B} are equivalent, while {A, A, B} and {A, B} are not.
		/// </summary>
		private static bool EquivalentDeploymentInformation(IDeploymentInformation firstDeployment, IDeploymentInformation secondDeployment)
		{
			var firstSortedIds = firstDeployment.Components.Select(item => item.ComponentId).OrderBy(item => item);
			var secondSortedIds = secondDeployment.Components.Select(item => item.ComponentId).OrderBy(item => item);

			return firstSortedIds.SequenceEqual(secondSortedIds);
		}

		private IRenviliaDeploymentInformation FetchServerDeploymentInformation(IProvider provider)
		{
			var settingsService = provider.GetService<ISettingsService>();

			// The subset is looked up by the assembly-qualified name of the interface and
			// deserialized locally as that same type.
			var serializedSettings = settingsService.GetSerializedSettings(typeof (IRenviliaDeploymentInformation).AssemblyQualifiedName);

			return (IRenviliaDeploymentInformation) _serializerProvider.DeserializeSubset(typeof (IRenviliaDeploymentInformation), serializedSettings);
		}

		private IDeploymentInformation GetCachedServerDeploymentInformation(string serverName)
		{
			var connectedServerDetailsList = _configurationManager.Load<IConnectedServerDetailsList>();

			var serverDeploymentDetails = FindServerDeploymentDetails(connectedServerDetailsList, serverName);

			// A server not yet in the list gets a newly created object to compare against.
			if (serverDeploymentDetails == null)
			{
				return _objectCreator.CreateObject<IRenviliaDeploymentInformation>();
			}

			return serverDeploymentDetails.DeploymentInformation;
		}

		private void SaveServerDeploymentInformation(string serverName, IDeploymentInformation deploymentInformation)
		{
			// The update runs inside Modify, on the list that the configuration manager supplies.
			_configurationManager.Modify<IConnectedServerDetailsList>(list => UpdateServerDeploymentInformation(serverName, list, deploymentInformation));
		}

		private void UpdateServerDeploymentInformation(string serverName, IConnectedServerDetailsList list, IDeploymentInformation deploymentInformation)
		{

			IConnectedServerDetails serverDeploymentDetails = FindServerDeploymentDetails(list, serverName);

			if (serverDeploymentDetails == null)
			{
				serverDeploymentDetails = _objectCreator.CreateObject<IConnectedServerDetails>();
				serverDeploymentDetails.Server = serverName;
				list.ConnectedServers.Add(serverDeploymentDetails);
			}

			// Replaces the stored information with a fresh object before copying, so components
			// from an older entry do not linger. Only the components are copied, not the fetched
			// object itself.
			serverDeploymentDetails.DeploymentInformation = _objectCreator.CreateObject<IDeploymentInformation>();

			foreach (var component in deploymentInformation.Components)
			{
				serverDeploymentDetails.DeploymentInformation.Components.Add(component);
			}
		}

		private static IConnectedServerDetails FindServerDeploymentDetails(IConnectedServerDetailsList list, string serverName)
		{
			return list.ConnectedServers.FirstOrDefault(item => item.Server.Equals(serverName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
