/*
 * Builds the remote configuration manager that the UI uses, in three layers: the base factory's
 * manager, then a protected-subsets wrapper fed with default subsets, and outermost the
 * error-translating wrapper.
 */
using Common.Services;

using Configuration.SecurityForExchange;

using Enterprise.Common.Localizing;
using Enterprise.Common.Services;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Storage;
using Enterprise.Configuration.Transport;
using Enterprise.Configuration.UpdateNotifications;

namespace Ui.Mmc.Implementation.Configuration
{
	public sealed class UiRemoteConfigurationManagerFactory : Common.Configuration.RemoteConfigurationManagerFactory
	{
		private readonly IDefaultSubsetProvider _defaultSubsetProvider;
		private readonly IResourceProvider _resourceProvider;

		public UiRemoteConfigurationManagerFactory(IProviderFactory providerFactory, IXmlSubsetSerializerProvider xmlSubsetSerializerProvider, ISubsetTypeManager subsetTypeManager, IDefaultSubsetProvider defaultSubsetProvider, IResourceProvider resourceProvider)
			: base(providerFactory, xmlSubsetSerializerProvider, subsetTypeManager)
		{
			_defaultSubsetProvider = defaultSubsetProvider;
			_resourceProvider = resourceProvider;
		}

		public override IConfigurationManager GetConfigurationManager(ISettingsService transport, ISubsetUpdatedEventRaiser subsetUpdatedEventRaiser)
		{
			// The error wrapper is outermost, so exceptions raised by either inner layer pass
			// through its translation before reaching callers.
			return new ProvidingNiceErrorsConfigurationManagerWrapper(
				new ProtectedSubsetsInUiAwareConfigurationManagerWrapper(
					base.GetConfigurationManager(transport, subsetUpdatedEventRaiser),
					_defaultSubsetProvider),
				_resourceProvider);
		}
	}
}
