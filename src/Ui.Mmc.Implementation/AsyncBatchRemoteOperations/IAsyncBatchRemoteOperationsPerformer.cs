/*
 * Starts a batch of remote operations and returns a handle that stops the batch when disposed.
 */
using System;
using System.Collections.Generic;

namespace Ui.Mmc.Implementation.AsyncBatchRemoteOperations {
    public interface IAsyncBatchRemoteOperationsPerformer
    {
        IDisposable StartBatchRemoteOperations<TResult>(IEnumerable<IAsyncOperation<TResult>> remoteOperations);
    }
}
