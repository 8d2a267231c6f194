// Stand-in for the maker's framework (Enterprise.Scheduling, Enterprise.Ui.Mmc.Presentation.TaskManaging): starts and aborts a task of the product's service on a server, off the UI thread, and follows its state.
using System;
using System.Windows.Input;
using Enterprise.Common.Services;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Enterprise.Scheduling
{
    public enum ExecutionState
    {
        None,
        Processing,
        Suspending,
        Suspended
    }

    [Serializable]
    public sealed class TaskState
    {
        public TaskState(ExecutionState executionState)
        {
            ExecutionState = executionState;
        }

        public ExecutionState ExecutionState { get; private set; }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.TaskManaging
{
    using Enterprise.Scheduling;

    public interface IRemoteTaskManager
    {
        void StartTask(string taskName);

        void AbortTask(string taskName);

        TaskState GetTaskState(string taskName);
    }

    public sealed class TaskStateUpdatedEventArgs : EventArgs
    {
        public TaskStateUpdatedEventArgs(TaskState taskState)
        {
            TaskState = taskState;
        }

        public TaskState TaskState { get; private set; }
    }

    public interface IAsyncRemoteTaskOperator
    {
        ICommand Run { get; }

        ICommand Abort { get; }

        event Action TaskStarted;

        event EventHandler<TaskStateUpdatedEventArgs> TaskStateUpdated;
    }

    public sealed class AsyncRemoteTaskOperator : IAsyncRemoteTaskOperator
    {
        private readonly Func<IProvider> _getProvider;
        private readonly string _taskName;
        private readonly IJobExecuter _jobExecuter;
        private readonly IUiJobExecuter _uiJobExecuter;
        private readonly IGeneralErrorPresenter _errorPresenter;
        private readonly IDelayedJobExecuter _delayedJobExecuter;
        private readonly TimeSpan _pollingPeriod;
        private int _polling;

        public AsyncRemoteTaskOperator(Func<IProvider> getProvider, string taskName, IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IGeneralErrorPresenter errorPresenter)
            : this(getProvider, taskName, jobExecuter, uiJobExecuter, errorPresenter, null, TimeSpan.Zero)
        {
        }

        public AsyncRemoteTaskOperator(Func<IProvider> getProvider, string taskName, IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IGeneralErrorPresenter errorPresenter, IDelayedJobExecuter delayedJobExecuter, TimeSpan pollingPeriod)
        {
            _getProvider = getProvider;
            _taskName = taskName;
            _jobExecuter = jobExecuter;
            _uiJobExecuter = uiJobExecuter;
            _errorPresenter = errorPresenter;
            _delayedJobExecuter = delayedJobExecuter;
            _pollingPeriod = pollingPeriod;
            Run = new CommandSkeleton(() => Call(manager =>
            {
                manager.StartTask(_taskName);
                _uiJobExecuter.Add(() => TaskStarted());
            }));
            Abort = new CommandSkeleton(() => Call(manager => manager.AbortTask(_taskName)));
        }

        public ICommand Run { get; private set; }

        public ICommand Abort { get; private set; }

        public event Action TaskStarted = delegate { };

        public event EventHandler<TaskStateUpdatedEventArgs> TaskStateUpdated = delegate { };

        public void Refresh()
        {
            Call(manager => { });
        }

        private void Call(Action<IRemoteTaskManager> call)
        {
            _jobExecuter.Add(() =>
            {
                try
                {
                    var manager = _getProvider().GetService<IRemoteTaskManager>();
                    call(manager);
                    if (_delayedJobExecuter != null)
                    {
                        UpdateState(manager.GetTaskState(_taskName));
                    }
                }
                catch (Exception exception) when (!Enterprise.Common.ExceptionHandling.IsCritical(exception))
                {
                    _uiJobExecuter.Add(() => _errorPresenter.PresentError(exception));
                }
            });
        }

        private void UpdateState(TaskState state)
        {
            _uiJobExecuter.Add(() => TaskStateUpdated(this, new TaskStateUpdatedEventArgs(state)));
            if (state.ExecutionState != ExecutionState.None && System.Threading.Interlocked.Exchange(ref _polling, 1) == 0)
            {
                _delayedJobExecuter.AddDelayedJob(_pollingPeriod, () =>
                {
                    _polling = 0;
                    Refresh();
                });
            }
        }
    }
}
