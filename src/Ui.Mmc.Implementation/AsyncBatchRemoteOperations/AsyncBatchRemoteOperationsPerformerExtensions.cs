/*
 * Runs a two-stage batch. First, one remote operation fetches the list of inputs. Then a second
 * batch runs getResult for each input and passes each result to onResultReady. Both stages go
 * through the same performer, and DelegatingAsyncOperation adapts plain delegates to
 * IAsyncOperation. Errors in either stage go to no-op handlers and are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;

using Enterprise.Common;

namespace Ui.Mmc.Implementation.AsyncBatchRemoteOperations
{
    public static class AsyncBatchRemoteOperationsPerformerExtensions
    {
        private sealed class DelegatingAsyncOperation<T> : IAsyncOperation<T>
        {
            private readonly Func<T> _getResult;
            private readonly Action<T> _onResultReady;
            private readonly Action<Exception> _onResultRetrievingError;

            public DelegatingAsyncOperation(Func<T> getResult, Action<T> onResultReady, Action<Exception> onResultRetrievingError)
            {
                _getResult = getResult;
                _onResultReady = onResultReady;
                _onResultRetrievingError = onResultRetrievingError;
            }

            public T GetResult()
            {
                return _getResult();
            }

            public void OnResultReady(T result)
            {
                _onResultReady(result);
            }

            public void OnResultRetrievingError(Exception exception)
            {
                _onResultRetrievingError(exception);
            }
        }

        public static IDisposable StartBatchRemoteOperations<TInput, TResult>(
            this IAsyncBatchRemoteOperationsPerformer operationsPerformer,
            Func<IEnumerable<TInput>> getRemoteOperationInputs,
            Func<TInput, TResult> getResult, 
            Action<TResult> onResultReady)
        {
            // Holds the second-stage batch, which exists only after the inputs arrive. The
            // returned CompositeDisposable disposes it together with the first stage, so disposing
            // the handle stops both stages.
            var remoteOperations = new SerialDisposable();
            return new CompositeDisposable(operationsPerformer.StartBatchRemoteOperations(
                new IAsyncOperation<IEnumerable<TInput>>[] {
                    new DelegatingAsyncOperation<IEnumerable<TInput>>(getRemoteOperationInputs, remoteOperationInputs =>
                        remoteOperations.Disposable = operationsPerformer.StartBatchRemoteOperations(
                            remoteOperationInputs.Select(input => new DelegatingAsyncOperation<TResult>(() => getResult(input), onResultReady, Actions.DoNothing))),
                        Actions.DoNothing)
                }), remoteOperations);
        }
    }
}
