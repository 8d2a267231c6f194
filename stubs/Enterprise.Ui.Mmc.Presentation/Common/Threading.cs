// Stand-in for the maker's framework (Enterprise.Common.Threading): background jobs, delayed jobs and the one UI thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Enterprise.Common.Threading
{
    public sealed class Job
    {
        public Job(Action action)
        {
            Action = action;
        }

        public Action Action { get; private set; }
    }

    public interface IJobExecuter : IDisposable
    {
        void Add(Job job);
    }

    public static class JobExecuterExtensions
    {
        public static void Add(this IJobExecuter executer, Action action)
        {
            executer.Add(new Job(action));
        }
    }

    public interface ICancelableDelayedJob
    {
        void Cancel();
    }

    public interface IDelayedJobExecuter
    {
        ICancelableDelayedJob AddDelayedJob(TimeSpan delay, Action action);
    }

    public interface ISynchronizationContext : IDisposable
    {
        void Send(Action action);

        void Post(Action action);
    }

    public interface IUiJobExecuter : IJobExecuter
    {
        void Await(Action action);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConcurrentAttribute : Attribute
    {
    }

    public sealed class ThreadPoolJobExecuter : IJobExecuter
    {
        private readonly Action<Exception> _onError;

        public ThreadPoolJobExecuter(Action<Exception> onError)
        {
            _onError = onError;
        }

        public void Add(Job job)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    job.Action();
                }
                catch (Exception exception)
                {
                    _onError(exception);
                }
            });
        }

        public void Dispose()
        {
        }
    }

    public sealed class LimitedDegreeOfParallelismJobExecuterWrapper : IJobExecuter
    {
        private readonly IJobExecuter _executer;
        private readonly int _degreeOfParallelism;
        private readonly Queue<Job> _waiting = new Queue<Job>();
        private int _running;
        private bool _disposed;

        public LimitedDegreeOfParallelismJobExecuterWrapper(IJobExecuter executer, int degreeOfParallelism)
        {
            _executer = executer;
            _degreeOfParallelism = degreeOfParallelism;
        }

        public void Add(Job job)
        {
            lock (_waiting)
            {
                if (_disposed)
                {
                    return;
                }
                if (_running >= _degreeOfParallelism)
                {
                    _waiting.Enqueue(job);
                    return;
                }
                _running++;
            }
            Start(job);
        }

        private void Start(Job job)
        {
            _executer.Add(() =>
            {
                try
                {
                    job.Action();
                }
                finally
                {
                    Job next = null;
                    lock (_waiting)
                    {
                        if (_waiting.Count > 0 && !_disposed)
                        {
                            next = _waiting.Dequeue();
                        }
                        else
                        {
                            _running--;
                        }
                    }
                    if (next != null)
                    {
                        Start(next);
                    }
                }
            });
        }

        public void Dispose()
        {
            lock (_waiting)
            {
                _disposed = true;
                _waiting.Clear();
            }
        }
    }

    public sealed class TimerDelayedJobExecuter : IDelayedJobExecuter, IDisposable
    {
        private readonly IJobExecuter _executer;
        private readonly List<DelayedJob> _jobs = new List<DelayedJob>();
        private bool _disposed;

        public TimerDelayedJobExecuter(IJobExecuter executer)
        {
            _executer = executer;
        }

        public ICancelableDelayedJob AddDelayedJob(TimeSpan delay, Action action)
        {
            lock (_jobs)
            {
                _jobs.RemoveAll(job => job.IsDone);
                var delayedJob = new DelayedJob(_executer, _disposed ? Timeout.InfiniteTimeSpan : delay < TimeSpan.Zero ? TimeSpan.Zero : delay, action);
                _jobs.Add(delayedJob);
                return delayedJob;
            }
        }

        public void Dispose()
        {
            lock (_jobs)
            {
                _disposed = true;
                _jobs.ForEach(job => job.Cancel());
                _jobs.Clear();
            }
        }

        private sealed class DelayedJob : ICancelableDelayedJob
        {
            private readonly Timer _timer;
            private int _state;

            public DelayedJob(IJobExecuter executer, TimeSpan delay, Action action)
            {
                _timer = new Timer(_ =>
                {
                    if (Interlocked.CompareExchange(ref _state, 1, 0) == 0)
                    {
                        executer.Add(action);
                    }
                }, null, delay, Timeout.InfiniteTimeSpan);
            }

            public bool IsDone
            {
                get { return _state != 0; }
            }

            public void Cancel()
            {
                Interlocked.CompareExchange(ref _state, 2, 0);
                _timer.Dispose();
            }
        }
    }

    public sealed class UiThread : ISynchronizationContext, IUiJobExecuter
    {
        private static readonly TimeSpan NestedPumpPeriod = TimeSpan.FromMilliseconds(10);
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private readonly Action<Exception> _onError;

        public UiThread(Action<Exception> onError)
        {
            _onError = onError;
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        public bool IsCurrent
        {
            get { return Thread.CurrentThread == _thread; }
        }

        private void Run()
        {
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Execute(action);
            }
        }

        private void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                _onError(exception);
            }
        }

        public void RunQueuedWorkUntil(Func<bool> isDone, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            Action action;
            while (!isDone() && !_queue.IsCompleted && DateTime.UtcNow < deadline)
            {
                if (_queue.TryTake(out action, NestedPumpPeriod))
                {
                    Execute(action);
                }
            }
        }

        public void Send(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _queue.Add(() =>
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
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public void Post(Action action)
        {
            _queue.Add(action);
        }

        public void Add(Job job)
        {
            Post(job.Action);
        }

        public void Await(Action action)
        {
            Send(action);
        }

        public void Dispose()
        {
            _queue.CompleteAdding();
        }
    }

    public interface IBlockingQueue<T>
    {
        void Enqueue(T item);

        T Dequeue(TimeSpan timeout);

        void DropQueueContent();
    }

    public sealed class BlockingQueue<T> : IBlockingQueue<T>
    {
        private readonly BlockingCollection<T> _items = new BlockingCollection<T>();

        public void Enqueue(T item)
        {
            _items.Add(item);
        }

        public T Dequeue(TimeSpan timeout)
        {
            T item;
            if (!_items.TryTake(out item, timeout))
            {
                throw new TimeoutException("Nothing was queued in time.");
            }
            return item;
        }

        public void DropQueueContent()
        {
            T item;
            while (_items.TryTake(out item))
            {
            }
        }
    }
}
