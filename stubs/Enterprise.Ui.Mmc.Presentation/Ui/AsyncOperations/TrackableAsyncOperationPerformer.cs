// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): runs an operation on a background job, then its continuation on the UI thread; errors go to the error presenter.
using System;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public sealed class TrackableAsyncOperationPerformer : ITrackableAsyncOperationPerformer
    {
        private readonly IJobExecuter _backgroundExecuter;
        private readonly ISynchronizationContext _uiContext;
        private readonly IGeneralErrorPresenter _errorPresenter;

        public TrackableAsyncOperationPerformer(IJobExecuter backgroundExecuter, ISynchronizationContext uiContext, IGeneralErrorPresenter errorPresenter)
        {
            _backgroundExecuter = backgroundExecuter;
            _uiContext = uiContext;
            _errorPresenter = errorPresenter;
        }

        public void Execute(string caption, Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                _errorPresenter.PresentError(exception);
            }
        }

        public void Execute(AsyncOperation asyncOperation)
        {
            _backgroundExecuter.Add(() =>
            {
                try
                {
                    var continuation = asyncOperation.ExecuteOperationBody(new Tracker(asyncOperation));
                    _uiContext.Send(continuation);
                }
                catch (Exception exception)
                {
                    _errorPresenter.PresentError(exception);
                }
                finally
                {
                    _uiContext.Post(asyncOperation.SynchronouslyExecuteOnComplete);
                }
            });
        }

        private sealed class Tracker : IOperationTracker
        {
            private readonly AsyncOperation _operation;

            public Tracker(AsyncOperation operation)
            {
                _operation = operation;
            }

            public int TotalWork { get; set; }

            public int WorkProcessed { get; set; }

            public string CurrentStageCaption { get; set; }

            public bool ShouldStop
            {
                get { return _operation.IsCancelled; }
            }
        }
    }
}
