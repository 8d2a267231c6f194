// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): how a tracked operation may be cancelled.
using System;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public enum OperationCancellationMode
    {
        PreemptivelyByThreadAbortion,
        PermitAndPostpone
    }

    public static class CancellableOperationPerformerExtensions
    {
        public static void Execute(this ITrackableAsyncOperationPerformer performer, string caption, Action action, OperationCancellationMode cancellationMode)
        {
            performer.Execute(caption, action);
        }
    }
}
