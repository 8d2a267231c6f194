/*
 * One remote call: a blocking result fetch, plus success and failure callbacks.
 */
using System;

namespace Ui.Mmc.Implementation.AsyncBatchRemoteOperations
{
    public interface IAsyncOperation<TResult>
    {
        TResult GetResult();

        void OnResultReady(TResult result);

        void OnResultRetrievingError(Exception exception);
    }
}
