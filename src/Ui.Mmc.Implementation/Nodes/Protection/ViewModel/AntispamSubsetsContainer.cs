/*
 * Groups the antispam configuration subsets that are loaded and saved together, and registers each
 * of them with a persistence manager configurator when the container is built. Every subset
 * property except the deployment information is registered with a callback that invokes the
 * matching change event, so view models can react when that subset is set. Each event starts with
 * a handler attached, so these callbacks can invoke it even before anyone has subscribed.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;

	using global::Configuration.SecurityForExchange;
	using global::Configuration.SecurityForExchange.Antispam.BusinessRules;
	using global::Configuration.SecurityForExchange.Antispam.Engine;

	using Enterprise.Common;
	using Enterprise.Configuration;
	using Enterprise.Configuration.Subsets;

	/// <summary>
	/// Содержит сохраняемые подмножества настроек антиспама
	/// </summary>
	public sealed class AntispamSubsetsContainer
	{
		#region Constructors

		/// <summary>
		/// Initialize(this) binds the configurator to this instance, and each AddPersistedProperty
		/// call is made on the object it returns. Each callback lambda reads its event field only
		/// when the callback is invoked, so handlers that subscribe after construction are still
		/// reached.
		/// </summary>
		public AntispamSubsetsContainer(IPersistenceManagerConfigurator persistenceManagerConfigurator)
		{
			// DeploymentInformation is registered without a callback, which is why it has no
			// change event.
			persistenceManagerConfigurator
				.Initialize(this)
				.AddPersistedProperty(() => DeploymentInformation)
				.AddPersistedProperty(() => AntispamAdvancedSettings, () => AntispamAdvancedSettingsChanged())
				.AddPersistedProperty(() => AntispamGeneralSettings, () => AntispamGeneralSettingsChanged())
				.AddPersistedProperty(() => ActionSettings, () => ActionSettingsChanged())
				.AddPersistedProperty(() => AntispamDnsBlacklistSettings, () => AntispamDnsBlacklistSettingsChanged())
				.AddPersistedProperty(() => AntispamSpamUrlRealtimeBlocklistSettings, () => AntispamSpamUrlRealtimeBlocklistSettingsChanged())
				.AddPersistedProperty(() => AntispamPerformanceSettings, () => AntispamPerformanceSettingsChanged())
				.AddPersistedProperty(() => MoebiusSettings, () => MoebiusSettingsChanged())
				.AddPersistedProperty(() => AntiphishingSettings, () => AntiphishingSettingsChanged());
		}

		#endregion

		#region Properties

		/// <summary>
		/// Версии компонентов защиты
		/// </summary>
		public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

		/// <summary>
		/// Дополнительные настройки
		/// </summary>
		public IAntispamAdvancedSettings2 AntispamAdvancedSettings { get; set; }

		/// <summary>
		/// Основные настройки
		/// </summary>
		public IAntispamGeneralSettings AntispamGeneralSettings { get; set; }

		/// <summary>
		/// Настройки действий с письмом
		/// </summary>
		public IAntispamActionSettings2 ActionSettings { get; set; }
		 
		/// <summary>
		/// Настройки чёрного списка
		/// </summary>
		public IAntispamDnsBlacklistSettings AntispamDnsBlacklistSettings { get; set; }

		/// <summary>
		/// Holds the real-time spam URL blocklist settings, persisted like the other subsets and
		/// paired with AntispamSpamUrlRealtimeBlocklistSettingsChanged.
		/// </summary>
		public IAntispamSpamUrlRealtimeBlocklistSettings AntispamSpamUrlRealtimeBlocklistSettings { get; set; }

		/// <summary>
		/// Настройки производительности
		/// </summary>
		public IAntispamPerformanceSettings3 AntispamPerformanceSettings { get; set; }
		 
		/// <summary>
		/// Настройки компонента защиты
		/// </summary>
		public IMoebiusSettings MoebiusSettings { get; set; }

		/// <summary>
		/// Настройки антифишинга
		/// </summary>
		public IAntiphishingSettings2 AntiphishingSettings { get; set; }

		/// <summary>
		/// Each event is initialised with Actions.DoNothing, so the callbacks in the constructor
		/// can invoke it without a null check.
		/// </summary>
		public event Action AntiphishingSettingsChanged = Actions.DoNothing;

		public event Action AntispamAdvancedSettingsChanged = Actions.DoNothing;

		public event Action AntispamGeneralSettingsChanged = Actions.DoNothing;

		public event Action ActionSettingsChanged = Actions.DoNothing;

		public event Action AntispamDnsBlacklistSettingsChanged = Actions.DoNothing;

		public event Action AntispamSpamUrlRealtimeBlocklistSettingsChanged = Actions.DoNothing;

		public event Action AntispamPerformanceSettingsChanged = Actions.DoNothing;

		public event Action MoebiusSettingsChanged = Actions.DoNothing;

		#endregion
	}
}
