/*
 * Runs a batch of remote operations with capped parallelism, gives each one a time limit, and
 * hands the resulting callbacks to a separate executer. Each operation's GetResult runs on the
 * remote-operations scheduler, whose executer is wrapped with the parallelism limit. The outcome
 * becomes an Action that calls OnResultReady or OnResultRetrievingError, and that Action is queued
 * on the observer executer. Every operation is wrapped in UiSyncronizedAsyncOperation, so those
 * callbacks go through the synchronization context's Send. The disposable returned for a batch
 * flags cancellation, so operations that have not started yet do nothing, and it ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;

using Enterprise.Common;
using Enterprise.Common.Threading;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using System.Reactive.Linq;

namespace Ui.Mmc.Implementation.AsyncBatchRemoteOperations
{
    public sealed class AsyncBatchRemoteOperationsPerformer : IAsyncBatchRemoteOperationsPerformer
    {
        /// <summary>
        /// Leaves GetResult on the worker thread that calls it, but marshals both callbacks through
        /// Send, so result handlers run in the synchronization context.
        /// </summary>
        private sealed class UiSyncronizedAsyncOperation<T> : IAsyncOperation<T>
        {
            private readonly ISynchronizationContext _synchronizationContext;
            private readonly IAsyncOperation<T> _operation;

            public UiSyncronizedAsyncOperation(
                ISynchronizationContext synchronizationContext,
                IAsyncOperation<T> operation)
            {
                _synchronizationContext = synchronizationContext;
                _operation = operation;
            }

            public T GetResult()
            {
                return _operation.GetResult();
            }

            public void OnResultReady(T result)
            {
                _synchronizationContext.Send(() => _operation.OnResultReady(result));
            }

            public void OnResultRetrievingError(Exception exception)
            {
                _synchronizationContext.Send(() => _operation.OnResultRetrievingError(exception));
            }
        }

        private readonly IJobExecuter _remoteOperationsJobExecuter;
        private readonly IScheduler _remoteOperationsScheduler;
        private readonly IScheduler _timeoutScheduler;
        private readonly IJobExecuter _observerActionsExecuter;
        private readonly TimeSpan _singleHostOperationTimeOut;
        private readonly ISynchronizationContext _synchronizationContext;

        public AsyncBatchRemoteOperationsPerformer(
            IJobExecuter jobExecuter,
            IDelayedJobExecuter delayedJobExecuter,
            IJobExecuter observerActionsExecuter,
            ICurrentTimeProvider currentTimeProvider,
            TimeSpan singleHostOperationTimeOut,
            int degreeOfParallelism,
            ISynchronizationContext synchronizationContext)
        {
            // Only remote operations pass through the parallelism cap. Timeout timers use the
            // unwrapped executer, so they are not queued behind operations that occupy the capped
            // slots.
            _remoteOperationsJobExecuter = new LimitedDegreeOfParallelismJobExecuterWrapper(jobExecuter, degreeOfParallelism);
            _remoteOperationsScheduler = new JobExecutingScheduler(currentTimeProvider, _remoteOperationsJobExecuter, delayedJobExecuter);
            _timeoutScheduler = new JobExecutingScheduler(currentTimeProvider, jobExecuter, delayedJobExecuter);
            _observerActionsExecuter = observerActionsExecuter;
            _singleHostOperationTimeOut = singleHostOperationTimeOut;
            _synchronizationContext = synchronizationContext;
        }

        #region interface IAsyncBatchRemoteOperationsPerformer
        public IDisposable StartBatchRemoteOperations<TResult>(
            IEnumerable<IAsyncOperation<TResult>> remoteOperations)
        {
            // Select is lazy: the wrappers are created when the batch is enumerated during
            // subscription.
            var uiCorrectOperations = remoteOperations.Select(operation => new UiSyncronizedAsyncOperation<TResult>(_synchronizationContext, operation));
            // Read inside each operation before GetResult; once disposed, operations that have not
            // begun return a no-op instead of calling out.
            var cancellationSign = new BooleanDisposable();
            // Callbacks are not run on the observable's thread; each one is added to the observer
            // executer.
            var subscription = CreateObservableRemoteOperations(uiCorrectOperations, cancellationSign).Subscribe(
                action => _observerActionsExecuter.Add(action));
            return new CompositeDisposable(cancellationSign, subscription);
        }
        #endregion

        #region interface IDisposable
        public void Dispose()
        {
            // Disposes only the wrapper created in the constructor; the injected executers are not
            // disposed here.
            _remoteOperationsJobExecuter.Dispose();
        }
        #endregion

        private IObservable<Action> CreateObservableRemoteOperations<TResult>(
            IEnumerable<IAsyncOperation<TResult>> remoteOperations,
            BooleanDisposable cancellationSign)
        {
            // Each operation becomes a one-value observable. Defer delays ExecuteRemoteOperation
            // until subscription, and SubscribeOn moves that subscription onto the capped
            // scheduler, so the timeout window starts when the operation's job starts. Timeout
            // substitutes a timeout-reporting Action if no value arrives within
            // _singleHostOperationTimeOut. If the timer wins, the late result is dropped and the
            // operation receives a TimeoutException instead, although GetResult itself keeps
            // running. SelectMany merges all of these, so Actions arrive in completion order, not
            // input order.
            return remoteOperations.ToObservable().SelectMany(
                remoteOperation => Observable.Defer(() => Observable.Return(ExecuteRemoteOperation(remoteOperation, cancellationSign))).
                    Timeout(_singleHostOperationTimeOut, Observable.Return<Action>(() => ReportRemoteOperationTimeout(remoteOperation)), _timeoutScheduler).SubscribeOn(_remoteOperationsScheduler),
                (remoteOperation, requestEvents) => requestEvents);
        }

        private static void ReportRemoteOperationTimeout<TResult>(IAsyncOperation<TResult> remoteOperation)
        {
            remoteOperation.OnResultRetrievingError(new TimeoutException());
        }

        /// <summary>
        /// The callback is returned rather than invoked, so it runs later on the observer executer.
        /// The second lambda turns a caught exception into an error-callback Action, so one failing
        /// host reaches its operation as a value instead of ending the merged sequence.
        /// </summary>
        private static Action ExecuteRemoteOperation<TResult>(IAsyncOperation<TResult> remoteOperation, BooleanDisposable cancellationSign)
        {
            return ExceptionHandling.CriticalExceptionSafeHandle<Action>(
                () =>
                {
                    // Cancellation is checked only at the start; a call already inside GetResult
                    // is not interrupted.
                    if (cancellationSign.IsDisposed)
                        return Actions.DoNothing;

                    var result = remoteOperation.GetResult();

                    return () => remoteOperation.OnResultReady(result);
                },
                exception => () => remoteOperation.OnResultRetrievingError(exception));
        }
    }
}
