/*
 * Assembles the console's exception-to-error-view-model handler from a fixed array of filters.
 * LoggingErrorFilter comes first and DefaultErrorFilter last. The same logger is shared by the
 * logging filter and the endpoint filter. The two connection strings are read from the resource
 * provider once, when the chain is built, not for each exception.
 */
using System;
using Common.Logging;
using Enterprise.Common.Logging;
using Enterprise.Common.OnlineHelp;
using Enterprise.Common.Patterns;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System.ServiceModel;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation
{
	/// <summary>
	/// Creates error filters for mmc application.
	/// </summary>
	public sealed class MmcErrorFilterFactory
	{
		private readonly IComponentLogger<ConsoleLogEvents> _logger;
		private readonly IResourceProvider _resourceProvider;

		public MmcErrorFilterFactory(IComponentLogger<ConsoleLogEvents> logger, IResourceProvider resourceProvider)
		{
			_logger = logger;
			_resourceProvider = resourceProvider;
		}

		/// <summary>
		/// Creates error filter.
		/// </summary>
		public IHandler<Exception, ErrorViewModel> CreateErrorFilter()
		{

			// Each call builds a new aggregating handler with new filter instances. Callers that
			// need one shared chain must keep the returned handler.
			return new FirstHandlingAggregatingHandler<Exception, ErrorViewModel>(
				new IHandler<Exception, ErrorViewModel>[]
					{
						new LoggingErrorFilter(_logger),
						new ConnectionEstablishFailedErrorFilter(_resourceProvider),
						new EndpointNotFoundErrorFilterWithLogging(
								_resourceProvider.GetString_AdminConsole_ConnectionFailedMessage(),
								_resourceProvider.GetString_AdminConsole_CheckConnectionSettings(),
								_logger),
						new HumanReadableErrorFilter(),
						new WcfPassedSecurityAccessDeniedExceptionErrorFilter(),
						new DatabaseExceptionErrorFilter(), 
						new DefaultErrorFilter(_resourceProvider)
					});
		}
	}
}
