using ClusterAwareness.Interfaces;
using Configuration.SecurityForExchange.ExchangeServer;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Utils
{
	/// <summary>
	/// <see cref="IServerProductInstallation3"/> UI extensions.
	/// </summary>
	public static class ServerProductInstallationUiExtensions
	{
		/// <summary>
		/// Display name of server product installation.
		/// </summary>
		/// <param name="serverProductInstallation">service product installation.</param>
		/// <returns>Display name.</returns>
		public static string DisplayName(this IServerProductInstallation3 serverProductInstallation)
		{
			switch (serverProductInstallation.ClusterType)
			{
				case ClusterType.NonClustered:
					return serverProductInstallation.ServerFqdn;
				case ClusterType.MicrosoftExchange2007Or2010Or2013:
					// Clustered installations are shown as "ClusterName - ServerFqdn", so nodes of
					// one cluster stay distinguishable.
					return serverProductInstallation.ClusterName + " - " + serverProductInstallation.ServerFqdn;
				default:
					// Any other cluster type throws instead of showing a partial name. A new
					// ClusterType value needs its own case here.
					throw new InvalidEnumValueException(serverProductInstallation.ClusterType);
			}
		}
	}
}
