// Stand-in for the maker's framework (Enterprise.Common.Logging, Enterprise.Logging): loggers and the file log.
using System;
using System.IO;
using System.Linq;

namespace Enterprise.Common.Logging
{
    public enum EventSeverity
    {
        Debug,
        Information,
        Warning,
        Error
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventSeverityAttribute : Attribute
    {
        public EventSeverityAttribute(EventSeverity severity)
        {
            Severity = severity;
        }

        public EventSeverity Severity { get; private set; }
    }

    public interface ILogger
    {
        void Write(string message, EventSeverity eventType, string category, int eventId);
    }

    public interface IDisposableLogger : ILogger, IDisposable
    {
    }

    public sealed class NullDisposableLogger : IDisposableLogger
    {
        public void Write(string message, EventSeverity eventType, string category, int eventId)
        {
        }

        public void Dispose()
        {
        }
    }

    public sealed class TraceLogger : IDisposableLogger
    {
        public void Write(string message, EventSeverity eventType, string category, int eventId)
        {
            System.Diagnostics.Trace.WriteLine(message, category);
        }

        public void Dispose()
        {
        }
    }

    public interface IComponentLogger
    {
        void WriteException(Exception exception);

        void WriteException(string message, Exception exception);

        void WriteVerbose(string message);
    }

    public interface IComponentLogger<TEvents> : IComponentLogger
    {
        void Write(TEvents logEvent);

        void Write(string message, TEvents logEvent);
    }

    public interface IVerboseLogger
    {
        void Write(Func<string> messageCreator);
    }

    public class ComponentLogger : IComponentLogger
    {
        private readonly ILogger _logger;
        private readonly string _category;

        public ComponentLogger(ILogger logger, string category)
        {
            _logger = logger;
            _category = category;
        }

        protected void Write(string message, EventSeverity severity, int eventId)
        {
            _logger.Write(message, severity, _category, eventId);
        }

        public void WriteException(Exception exception)
        {
            Write(exception.ToString(), EventSeverity.Error, 0);
        }

        public void WriteException(string message, Exception exception)
        {
            Write(message + Environment.NewLine + exception, EventSeverity.Error, 0);
        }

        public void WriteVerbose(string message)
        {
            Write(message, EventSeverity.Debug, 0);
        }
    }

    public sealed class ComponentLogger<TEvents> : ComponentLogger, IComponentLogger<TEvents>
    {
        public ComponentLogger(ILogger logger)
            : base(logger, typeof(TEvents).Name)
        {
        }

        public void Write(TEvents logEvent)
        {
            Write(logEvent.ToString(), logEvent);
        }

        public void Write(string message, TEvents logEvent)
        {
            var field = typeof(TEvents).GetField(logEvent.ToString());
            var attribute = field == null ? null : field.GetCustomAttributes(typeof(EventSeverityAttribute), false).Cast<EventSeverityAttribute>().FirstOrDefault();
            Write(message, attribute == null ? EventSeverity.Information : attribute.Severity, Convert.ToInt32(logEvent));
        }
    }

    public sealed class FileLogger : IDisposableLogger
    {
        private readonly StreamWriter _writer;

        public FileLogger(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            _writer = new StreamWriter(path, true) { AutoFlush = true };
        }

        public void Write(string message, EventSeverity eventType, string category, int eventId)
        {
            lock (_writer)
            {
                try
                {
                    _writer.WriteLine("{0:O}\t{1}\t{2}\t{3}\t{4}", DateTime.Now, eventType, category, eventId, message);
                }
                catch (IOException exception)
                {
                    throw new Enterprise.Logging.TraceListeners.FileRollerException(exception.Message, exception);
                }
            }
        }

        public void Dispose()
        {
            lock (_writer)
            {
                _writer.Dispose();
            }
        }
    }
}

namespace Enterprise.Logging.TraceListeners
{
    [Serializable]
    public sealed class FileRollerException : Exception
    {
        public FileRollerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
