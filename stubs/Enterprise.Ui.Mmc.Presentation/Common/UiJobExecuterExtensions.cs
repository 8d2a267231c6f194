// Stand-in for the maker's framework (Enterprise.Common.Threading): running a job on the UI thread and waiting for it.
using System;
using System.Reflection;
using System.Threading;

namespace Enterprise.Common.Threading
{
    public static class UiJobExecuterExtensions
    {
        public static Action GetJobAwaiter(this IUiJobExecuter executer, Action action)
        {
            var uiThread = executer as UiThread;
            if (uiThread != null && uiThread.IsCurrent)
            {
                action();
                return Actions.DoNothing;
            }
            Exception error = null;
            var done = new ManualResetEventSlim();
            executer.Add(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                finally
                {
                    done.Set();
                }
            });
            return () =>
            {
                done.Wait();
                if (error != null)
                {
                    throw new TargetInvocationException(error);
                }
            };
        }
    }
}
