// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): a tracked operation with its cancellation mode.
using System;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public static class CancellableOperationPerformerExtensions
    {
        public static void Execute(this ITrackableAsyncOperationPerformer performer, string caption, Action action, OperationCancellationMode cancellationMode)
        {
            performer.Execute(caption, action);
        }
    }
}
