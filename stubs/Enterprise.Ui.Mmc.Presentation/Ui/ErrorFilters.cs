// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel): filters that turn exceptions into readable errors.
using System;
using System.ServiceModel;
using System.ServiceModel.Security;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Common.Patterns;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public abstract class ErrorFilter : IHandler<Exception, ErrorViewModel>
    {
        public abstract bool CanHandle(Exception exception);

        public ErrorViewModel Handle(Exception exception)
        {
            return GuardedHandle(exception);
        }

        protected virtual ErrorViewModel GuardedHandle(Exception exception)
        {
            return new ErrorViewModel(exception.Message);
        }
    }

    public sealed class LoggingErrorFilter : ErrorFilter
    {
        private readonly IComponentLogger _logger;

        public LoggingErrorFilter(IComponentLogger logger)
        {
            _logger = logger;
        }

        public override bool CanHandle(Exception exception)
        {
            _logger.WriteException(exception);
            return false;
        }
    }

    public sealed class ConnectionEstablishFailedErrorFilter : ErrorFilter
    {
        private readonly IResourceProvider _resourceProvider;

        public ConnectionEstablishFailedErrorFilter(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public override bool CanHandle(Exception exception)
        {
            return exception is System.Net.Sockets.SocketException || exception is CommunicationObjectFaultedException;
        }

        protected override ErrorViewModel GuardedHandle(Exception exception)
        {
            return new ErrorViewModel((string)_resourceProvider.GetResource("AdminConsole_ConnectionFailedMessage"));
        }
    }

    public class EndpointNotFoundErrorFilter : ErrorFilter
    {
        private readonly string _connectionFailedMessage;
        private readonly string _checkSettings;

        public EndpointNotFoundErrorFilter(string connectionFailedMessage, string checkSettings)
        {
            _connectionFailedMessage = connectionFailedMessage;
            _checkSettings = checkSettings;
        }

        public override bool CanHandle(Exception exception)
        {
            return exception is EndpointNotFoundException;
        }

        protected override ErrorViewModel GuardedHandle(Exception exception)
        {
            return new ErrorViewModel(_connectionFailedMessage + " " + _checkSettings);
        }
    }

    public sealed class HumanReadableErrorFilter : ErrorFilter
    {
        public override bool CanHandle(Exception exception)
        {
            return exception is HumanReadableException;
        }
    }

    public sealed class WcfPassedSecurityAccessDeniedExceptionErrorFilter : ErrorFilter
    {
        public override bool CanHandle(Exception exception)
        {
            return exception is SecurityAccessDeniedException;
        }
    }

    public sealed class DatabaseExceptionErrorFilter : ErrorFilter
    {
        public override bool CanHandle(Exception exception)
        {
            return exception is System.Data.Common.DbException;
        }
    }

    public sealed class DefaultErrorFilter : ErrorFilter
    {
        public DefaultErrorFilter(IResourceProvider resourceProvider)
        {
        }

        public override bool CanHandle(Exception exception)
        {
            return true;
        }
    }
}
