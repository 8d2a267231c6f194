/*
 * Extends the base endpoint-not-found filter so that each error it produces is also logged. The
 * base class builds the error view model first. Its message is then written together with the
 * exception's own message, and the same view model is returned unchanged.
 */
using Enterprise.Common.Logging;
using Enterprise.Common.OnlineHelp;
using Enterprise.Common.Patterns;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using Common.Logging;
using System.ServiceModel;
using Enterprise.Common.Localizing;

namespace Ui.Mmc.Implementation
{
	/// <summary>
	/// Creates error objects for <see cref="EndpointNotFoundException" />.
	/// </summary>
	public sealed class EndpointNotFoundErrorFilterWithLogging : EndpointNotFoundErrorFilter
	{
		private readonly IComponentLogger<ConsoleLogEvents> _logger;

		public EndpointNotFoundErrorFilterWithLogging(string connectionFailedMessage, string checkConnectionSettings,
			IComponentLogger<ConsoleLogEvents> logger)
			: base(connectionFailedMessage, checkConnectionSettings)
		{
			_logger = logger;
		}

		protected override ErrorViewModel GuardedHandle(Exception exception)
		{
			var error = base.GuardedHandle(exception);
			// If the error message is "A" and the exception message is "B", the logged text is
			// "A:" followed by a newline and then "B". default(ConsoleLogEvents) passes the enum's
			// zero value.
			_logger.Write(string.Format("{0}:{1}{2}",
				error.Message,
				Environment.NewLine,
				exception.Message),
				default(ConsoleLogEvents));
			return error;
		}
	}
}
