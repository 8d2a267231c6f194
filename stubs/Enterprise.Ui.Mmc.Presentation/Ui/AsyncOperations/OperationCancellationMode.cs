// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): how the user may cancel a running operation.
namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public enum OperationCancellationMode
    {
        Allowed,
        OnlyExclusive,
        RollbackAfterOperationCompletion
    }
}
