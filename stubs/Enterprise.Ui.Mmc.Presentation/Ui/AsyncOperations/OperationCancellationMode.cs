// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): the cancellation modes of a tracked operation, and an action run with one.
using System;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public enum OperationCancellationMode
    {
        AllowCancellation,
        ShowCancellingPrompt,
        OnlyExclusive,
        RollbackAfterOperationCompletion,
        PreemptivelyByThreadAbortion,
        PermitAndPostpone,
        Allowed = AllowCancellation
    }

    public static class CancellableOperationPerformerExtensions
    {
        public static void Execute(this ITrackableAsyncOperationPerformer performer, string caption, Action action, OperationCancellationMode cancellationMode)
        {
            performer.Execute(caption, action);
        }
    }
}
