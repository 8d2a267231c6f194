/*
 * Picks the time provider for a server. It looks up the server's serialized time zone in the
 * container's installation list. When one is present, the local provider and the deserialized
 * TimeZoneInfo are wrapped together in a ChangingTimeZoneCurrentTimeProviderDecorator.
 */
using System;

using Configuration.SecurityForExchange.ExchangeServer;

using Enterprise.Common;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	/// <summary>
	/// Factory for ICurrentTimeProvider to return server time provider if server time zone infromation avaliable and local time provider otherwise.
	/// </summary>
	public sealed class ServerTimeProviderFactory
	{
		private readonly ICurrentTimeProvider _localTimeProvider;
		private readonly ReportsSettingsContainer _settingsContainer;

		public ServerTimeProviderFactory(ICurrentTimeProvider localTimeProvider, ReportsSettingsContainer settingsContainer)
		{
			_localTimeProvider = localTimeProvider;
			_settingsContainer = settingsContainer;
		}

		public ICurrentTimeProvider CreateServerTimeProvider(string serverId)
		{
			return GetServerTimeProvider(_settingsContainer.ServerProductInstallationList.GetServerByIdentifier(serverId).SerializedTimeZoneInfo);
		}

		private ICurrentTimeProvider GetServerTimeProvider(string serializedTimeZoneInfo)
		{
			if (!string.IsNullOrEmpty(serializedTimeZoneInfo))
			{
				// TimeZoneInfo.FromSerializedString throws when the stored string is malformed, so
				// bad data surfaces here instead of falling back to the local provider.
				return new ChangingTimeZoneCurrentTimeProviderDecorator(_localTimeProvider, TimeZoneInfo.FromSerializedString(serializedTimeZoneInfo));
			}
			return _localTimeProvider;
		}
	}
}
