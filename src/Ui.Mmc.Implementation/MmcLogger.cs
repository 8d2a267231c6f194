using Common.Logging;
using Enterprise.Common;
using Enterprise.Common.Logging;
using Enterprise.Logging.TraceListeners;
using System;
using Enterprise.Configuration.Subsets.Ui.Mmc.Presentation;

namespace Ui.Mmc.Implementation
{
    /// <summary>
    /// Wraps basic logger to dispose logger it is required and create logger that hanldes rollover exception.
    /// </summary>
    public class MmcLogger : IDisposableLogger
    {

        /// <summary>
        /// Delegate to create standard logger with appropriate settings.
        /// </summary>
        private readonly Func<IDisposableLogger> _createLogger;


        /// <summary>
        /// Logger that is used in case of disk failure.
        /// </summary>
        private readonly IComponentLogger _emergencyLogger;


        /// <summary>
        /// Initializes a new instance of the <see cref="MmcLogger"/> class.
        /// </summary>
        public MmcLogger(Func<IDisposableLogger> createLogger, IComponentLogger emergencyLogger)
        {
            _createLogger = createLogger;
            _emergencyLogger = emergencyLogger;
        }

        /// <summary>
        /// Starts as a null logger, so writes before Subset is first assigned go nowhere instead of
        /// failing.
        /// </summary>
        IDisposableLogger _logger = new NullDisposableLogger();

        public IMmcLoggerSubset Subset
        {
            // Subset is write-only. Assigning it rebuilds the underlying logger.
            get { throw new NotSupportedException(); }
            set { OnSettingsChanged(value); }
        }

        void ILogger.Write(string message, EventSeverity eventType, string category, int eventId)
        {
            try
            {
                _logger.Write(message, eventType, category, eventId);
            }
            catch (FileRollerException e)
            {
                // After a FileRollerException the failure goes to the emergency logger, and the
                // file logger is replaced by a null one. Logging then stays off until Subset is
                // assigned again, and the message that failed is not retried.
                _emergencyLogger.WriteException(e);
                _logger.Dispose();
                _logger = new NullDisposableLogger();
            }
        }


        public void Dispose()
        {
            _logger.Dispose();
        }

        private void OnSettingsChanged(IMmcLoggerSubset subset)
        {
            // The previous logger is disposed before it is replaced. A disabled subset installs a
            // null logger, and Guard rejects a null returned by the factory.
            _logger.Dispose();
            _logger = Guard.GetNotNull(subset.Enabled ? _createLogger() : new NullDisposableLogger(), "logger");
        }
    }
}
