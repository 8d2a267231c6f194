// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AsyncOperations): commands run on a background job, events raised on the UI thread.
using System;
using System.Threading;
using System.Windows.Input;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;

namespace Enterprise.Ui.Mmc.Presentation.AsyncOperations
{
    public interface IAsyncCommandExecuter : ICommand
    {
        event Action OperationStarted;

        event Action<Exception> OperationFailed;

        event Action OperationCompleted;
    }

    public class AsyncCommandExecuter : IAsyncCommandExecuter
    {
        private readonly IUiJobExecuter _uiJobExecuter;
        private readonly ICommand _command;
        private readonly IJobExecuter _executer;
        private readonly IGeneralErrorPresenter _errorPresenter;
        private int _running;

        public AsyncCommandExecuter(IUiJobExecuter uiJobExecuter, ICommand command, IJobExecuter executer, IGeneralErrorPresenter errorPresenter)
        {
            _uiJobExecuter = uiJobExecuter;
            _command = command;
            _executer = executer;
            _errorPresenter = errorPresenter;
            _command.CanExecuteChanged += (sender, args) => CanExecuteChanged(this, args);
        }

        public AsyncCommandExecuter(IUiJobExecuter uiJobExecuter, ICommand command, IJobExecuter executer)
            : this(uiJobExecuter, command, executer, null)
        {
        }

        public event Action OperationStarted = delegate { };

        public event Action<Exception> OperationFailed = delegate { };

        public event Action OperationCompleted = delegate { };

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return _running == 0 && _command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            GetAwaiter(parameter);
        }

        protected Action GetAwaiter(object parameter)
        {
            var done = new ManualResetEventSlim();
            Interlocked.Increment(ref _running);
            _uiJobExecuter.Add(() => OperationStarted());
            _executer.Add(() =>
            {
                Exception error = null;
                try
                {
                    _command.Execute(parameter);
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                _uiJobExecuter.Add(() =>
                {
                    Interlocked.Decrement(ref _running);
                    try
                    {
                        if (error == null)
                        {
                            OperationCompleted();
                        }
                        else
                        {
                            if (_errorPresenter != null)
                            {
                                _errorPresenter.PresentError(error);
                            }
                            OperationFailed(error);
                        }
                    }
                    finally
                    {
                        done.Set();
                    }
                });
            });
            return () => done.Wait();
        }
    }

    public class AsyncOperation
    {
        private readonly Func<IOperationTracker, Action> _body;
        private readonly Action _onComplete;
        private volatile bool _isCancelled;

        public AsyncOperation(string caption, Func<IOperationTracker, Action> body, Action onComplete = null)
        {
            _body = body;
            _onComplete = onComplete;
        }

        public int TotalWork { get; set; }

        public OperationCancellationMode CancellationMode { get; set; }

        internal bool IsCancelled
        {
            get { return _isCancelled; }
        }

        public void Cancel()
        {
            _isCancelled = true;
        }

        public Action ExecuteOperationBody(IOperationTracker tracker)
        {
            return _body(tracker);
        }

        public void SynchronouslyExecuteOnComplete()
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }

    public interface ITrackableAsyncOperationPerformer
    {
        void Execute(AsyncOperation asyncOperation);
    }

    public static class TrackableAsyncOperationPerformerExtensions
    {
        public static void Execute(this ITrackableAsyncOperationPerformer performer, string caption, Action action)
        {
            performer.Execute(new AsyncOperation(caption, tracker =>
            {
                action();
                return Enterprise.Common.Actions.DoNothing;
            }));
        }

        public static IAsyncCommandExecuter CreateAsyncCommandExecutor(this ITrackableAsyncOperationPerformer performer, string caption, Func<IOperationTracker, Action> body, ISynchronizationContext context)
        {
            return new TrackedCommand(performer, caption, body, context);
        }

        private sealed class TrackedCommand : IAsyncCommandExecuter
        {
            private readonly ITrackableAsyncOperationPerformer _performer;
            private readonly string _caption;
            private readonly Func<IOperationTracker, Action> _body;
            private readonly ISynchronizationContext _context;

            public TrackedCommand(ITrackableAsyncOperationPerformer performer, string caption, Func<IOperationTracker, Action> body, ISynchronizationContext context)
            {
                _performer = performer;
                _caption = caption;
                _body = body;
                _context = context;
            }

            public event Action OperationStarted = delegate { };

            public event Action<Exception> OperationFailed = delegate { };

            public event Action OperationCompleted = delegate { };

            public event EventHandler CanExecuteChanged = delegate { };

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                _context.Send(() => OperationStarted());
                _performer.Execute(new AsyncOperation(_caption, _body, () => _context.Send(() => OperationCompleted())));
            }
        }
    }

    public sealed class EmptyAsyncCommand : IAsyncCommandExecuter
    {
        public event Action OperationStarted = delegate { };

        public event Action<Exception> OperationFailed = delegate { };

        public event Action OperationCompleted = delegate { };

        public event EventHandler CanExecuteChanged = delegate { };

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            OperationStarted();
            OperationCompleted();
        }
    }
}

namespace Enterprise.Common.Ui
{
    public interface IGeneralErrorPresenter
    {
        void PresentError(Exception exception);
    }
}

namespace Enterprise.Ui.Mmc
{
    public interface IOperationTracker
    {
        int TotalWork { get; set; }

        int WorkProcessed { get; set; }

        string CurrentStageCaption { get; set; }

        bool ShouldStop { get; }
    }
}
