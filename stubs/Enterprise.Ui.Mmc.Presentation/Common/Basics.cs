// Stand-in for the maker's framework (Enterprise.Common): guards, no-op actions, weak handlers, base exceptions.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Enterprise.Common
{
    public static class Actions
    {
        public static void DoNothing()
        {
        }

        public static void DoNothing<T>(T argument)
        {
        }

        public static void DoNothing<T1, T2>(T1 first, T2 second)
        {
        }
    }

    public static class Guard
    {
        public static void CheckNotEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("Value must not be empty.", name);
            }
        }

        public static void CheckTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new ContractViolationException(message);
            }
        }

        public static T GetNotNull<T>(T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
            return value;
        }

        public static void CheckTrue<TException>(bool condition, Func<TException> createException) where TException : Exception
        {
            if (!condition)
            {
                throw createException();
            }
        }

        public static T GetNotNull<T>(T value, Func<Exception> createException) where T : class
        {
            return value.GetNotNull(createException);
        }

        public static void CheckFalse(bool condition, string message)
        {
            CheckTrue(!condition, message);
        }

        public static void CheckNotNull(object value, string name)
        {
            GetNotNull(value, name);
        }
    }

    public static class GuardExtensions
    {
        public static T GetNotNull<T>(this T value, string name) where T : class
        {
            return Guard.GetNotNull(value, name);
        }

        public static T GetNotNull<T>(this T value, Func<Exception> createException) where T : class
        {
            if (value == null)
            {
                throw createException();
            }
            return value;
        }
    }

    public sealed class DisposedObjectGuard
    {
        private int _disposed;

        public DisposedObjectGuard(object owner)
        {
        }

        public bool IsDisposed
        {
            get { return _disposed != 0; }
        }

        public void DisposeOnce(Action dispose)
        {
            if (System.Threading.Interlocked.Exchange(ref _disposed, 1) == 0)
            {
                dispose();
            }
        }
    }

    public static class Weak
    {
        public static Action Action(Action action)
        {
            var target = new WeakReference(action.Target);
            var method = action.Method;
            if (action.Target == null)
            {
                return action;
            }
            return () =>
            {
                var instance = target.Target;
                if (instance != null)
                {
                    method.Invoke(instance, null);
                }
            };
        }

        public static Action<T> Action<T>(Action<T> action)
        {
            var target = new WeakReference(action.Target);
            var method = action.Method;
            if (action.Target == null)
            {
                return action;
            }
            return argument =>
            {
                var instance = target.Target;
                if (instance != null)
                {
                    method.Invoke(instance, new object[] { argument });
                }
            };
        }

        public static Action<T1, T2> Action<T1, T2>(Action<T1, T2> action)
        {
            var target = new WeakReference(action.Target);
            var method = action.Method;
            if (action.Target == null)
            {
                return action;
            }
            return (first, second) =>
            {
                var instance = target.Target;
                if (instance != null)
                {
                    method.Invoke(instance, new object[] { first, second });
                }
            };
        }

        public static PropertyChangedEventHandler PropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            var target = new WeakReference(handler.Target);
            var method = handler.Method;
            if (handler.Target == null)
            {
                return handler;
            }
            return (sender, args) =>
            {
                var instance = target.Target;
                if (instance != null)
                {
                    method.Invoke(instance, new[] { sender, args });
                }
            };
        }
    }

    public static class ExceptionHandling
    {
        public static bool IsCritical(Exception exception)
        {
            return exception is OutOfMemoryException || exception is StackOverflowException || exception is System.Threading.ThreadAbortException;
        }

        public static void CriticalExceptionSafeHandle(Action action, Action<Exception> onError)
        {
            CriticalExceptionSafeHandle<object>(() =>
            {
                action();
                return null;
            }, exception =>
            {
                onError(exception);
                return null;
            });
        }

        public static T SafeHandleFileBlockedError<T>(Func<T> action, Func<Exception, T> onBlocked)
        {
            try
            {
                return action();
            }
            catch (UnauthorizedAccessException exception)
            {
                return onBlocked(exception);
            }
        }

        public static bool IsCriticalException(this Exception exception)
        {
            return IsCritical(exception);
        }

        public static T CriticalExceptionSafeHandle<T>(Func<T> action, Func<Exception, T> onError)
        {
            try
            {
                return action();
            }
            catch (Exception exception) when (!IsCritical(exception))
            {
                return onError(exception);
            }
        }
    }

    [Serializable]
    public class HumanReadableException : Exception
    {
        public HumanReadableException(string message)
            : base(message)
        {
        }

        public HumanReadableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected HumanReadableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class ContractViolationException : Exception
    {
        public ContractViolationException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class InvalidEnumValueException : Exception
    {
        public InvalidEnumValueException(object value)
            : base(string.Format("Unexpected enum value: {0}", value))
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue | AttributeTargets.Method)]
    public sealed class NullIsOkAttribute : Attribute
    {
    }

    public interface IShapeShifter<in T>
    {
        void TakeShape(T source);
    }

    public interface ICurrentTimeProvider
    {
        DateTime GetCurrentUtcTime();

        DateTime GetCurrentLocalTime();

        DateTime ToLocalTime(DateTime utcTime);

        TimeSpan GetUtcOffset();
    }

    public sealed class CurrentTimeProvider : ICurrentTimeProvider
    {
        public DateTime GetCurrentUtcTime()
        {
            return DateTime.UtcNow;
        }

        public DateTime GetCurrentLocalTime()
        {
            return DateTime.Now;
        }

        public DateTime ToLocalTime(DateTime utcTime)
        {
            return DateTime.SpecifyKind(utcTime, DateTimeKind.Utc).ToLocalTime();
        }

        public TimeSpan GetUtcOffset()
        {
            return TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
        }
    }

    public static class ObjectExtensions
    {
        public static T To<T>(this object value)
        {
            return (T)value;
        }
    }
}
