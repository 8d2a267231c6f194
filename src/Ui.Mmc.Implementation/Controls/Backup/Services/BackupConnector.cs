/*
 * Resolves backup service proxies for a named host. Each public getter passes a service type to
 * GetService, which asks the provider factory for that host's provider and then asks the provider
 * for the service. A missing provider or service throws, so callers never receive null.
 */
using System;
using Enterprise.Common;
using Enterprise.Common.Services;
using Enterprise.Ui.Mmc;
using BackupServices.ClientFacade;
using Common.Services;

namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
	public sealed class BackupConnector : IBackupConnector
	{
		#region Constructors, Destructors

		public BackupConnector(IProviderFactory providerFactory)
		{
			_providerFactory = providerFactory;
		}
		#endregion
		#region Public Methods
		public IBackupPresentation GetBackupPresentation(string hostName)
		{
			// Asks for the server-side presentation interface and returns it as the general
			// IBackupPresentation.
			return GetService<IServerBackupPresentation>(hostName);
		}

		public IBackupObjectDeleter GetBackupObjectDeleter(string hostName)
		{
			return GetService<IBackupObjectDeleter>(hostName);
		}

		public IBackupObjectSender GetBackupObjectSender(string hostName)
		{
			return GetService<IBackupObjectSender>(hostName);
		}
		#endregion
		#region Private Methods
		private T GetService<T>(string hostName) where T : class
		{
			var provider = _providerFactory.GetProvider(hostName);

			if (provider == null)
			{
				throw new ContractViolationException(string.Concat(@"Provider is null for host ", hostName));
			}

			// The null-coalescing throw turns a missing service into an InvalidOperationException
			// that names the service type and the host.
			return provider.GetService<T>() ?? throw new InvalidOperationException(string.Concat(@"Service ", typeof(T).Name, @" not found for host ", hostName));
		}
		#endregion
		#region Private Fields

		private readonly IProviderFactory _providerFactory;

		#endregion
	}
}
