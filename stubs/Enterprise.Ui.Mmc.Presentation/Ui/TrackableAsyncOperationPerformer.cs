// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): runs an operation on a background job, then its continuation on the UI thread; errors go to the error presenter.
using System;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public sealed class TrackableAsyncOperationPerformer : ITrackableAsyncOperationPerformer
    {
        private readonly IJobExecuter _jobExecuter;
        private readonly IUiJobExecuter _uiJobExecuter;
        private readonly IGeneralErrorPresenter _errorPresenter;

        public TrackableAsyncOperationPerformer(IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IGeneralErrorPresenter errorPresenter)
        {
            _jobExecuter = jobExecuter;
            _uiJobExecuter = uiJobExecuter;
            _errorPresenter = errorPresenter;
        }

        public event Action OperationEnded = delegate { };

        public void Execute(AsyncOperation asyncOperation)
        {
            _jobExecuter.Add(() =>
            {
                Action continuation = null;
                Exception error = null;
                try
                {
                    continuation = asyncOperation.ExecuteOperationBody(new Tracker());
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                _uiJobExecuter.Add(() =>
                {
                    try
                    {
                        if (error != null)
                        {
                            _errorPresenter.PresentError(error);
                        }
                        else if (continuation != null)
                        {
                            continuation();
                        }
                        asyncOperation.SynchronouslyExecuteOnComplete();
                    }
                    catch (Exception exception)
                    {
                        _errorPresenter.PresentError(exception);
                    }
                    finally
                    {
                        OperationEnded();
                    }
                });
            });
        }

        private sealed class Tracker : Mmc.IOperationTracker
        {
            public int TotalWork { get; set; }

            public int WorkProcessed { get; set; }

            public string CurrentStageCaption { get; set; }

            public bool ShouldStop
            {
                get { return false; }
            }
        }
    }
}
