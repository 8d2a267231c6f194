/*
 * Adapts two job executers to the Rx IScheduler contract so reactive pipelines can run their work
 * through them. An immediate schedule wraps the action in a WaitingAction and queues it on the job
 * executer. The returned handle turns the still-pending action into a no-op and disposes whatever
 * the action produced. A relative-time schedule registers a delayed job that, when due, goes
 * through the immediate path. An absolute-time schedule is converted to a relative delay against
 * Now.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Enterprise.Common;
using Enterprise.Common.Threading;

namespace Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel
{
    public sealed class JobExecutingScheduler : IScheduler
    {
        private readonly ICurrentTimeProvider _currentTimeProvider;
        private readonly IJobExecuter _jobExecuter;
        private readonly IDelayedJobExecuter _delayedJobExecuter;

        public JobExecutingScheduler(ICurrentTimeProvider currentTimeProvider, IJobExecuter jobExecuter,
                                     IDelayedJobExecuter delayedJobExecuter)
        {
            AdvancedGuard.CheckValuesNotNull(currentTimeProvider, jobExecuter, delayedJobExecuter);

            _currentTimeProvider = currentTimeProvider;
            _jobExecuter = jobExecuter;
            _delayedJobExecuter = delayedJobExecuter;
        }

        public DateTimeOffset Now
        {
            get { return new DateTimeOffset(_currentTimeProvider.GetCurrentUtcTime()); }
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            var waitingAction = new WaitingAction<TState>(action);
            _jobExecuter.Add(
                () => waitingAction.Execute(this, state));
            return waitingAction;
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var scheduled = new SingleAssignmentDisposable();
            // The delayed job assigns the inner handle exactly once. If the composite was disposed
            // first, Rx disposes that late assignment at once, and job.Cancel stops a job that has
            // not fired yet.
            var job = _delayedJobExecuter.AddDelayedJob(dueTime, () => scheduled.Disposable = Schedule(state, action));
            return new CompositeDisposable(Disposable.Create(job.Cancel), scheduled);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            // Example: a due time of 10:00:05 with Now at 10:00:00 gives a 5 second delay.
            return Schedule(state, dueTime - Now, action);
        }

        private class WaitingAction<TState> : IDisposable
        {
            private Func<IScheduler, TState, IDisposable> _action;
            private readonly SingleAssignmentDisposable _scheduled = new SingleAssignmentDisposable();

            public WaitingAction(Func<IScheduler, TState, IDisposable> action)
            {
                _action = action;
            }

            public void Execute(IScheduler sheduler, TState state)
            {
                _scheduled.Disposable = _action(sheduler, state);
            }

            public void Dispose()
            {
                // A job already queued still calls Execute later, so swapping in a no-op keeps the
                // disposed action from running.
                _action = (sheduler, state) => Disposable.Empty;
                _scheduled.Dispose();
            }
        }
    }
}
