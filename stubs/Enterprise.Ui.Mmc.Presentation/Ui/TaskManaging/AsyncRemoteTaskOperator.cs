// Stand-in for the maker's framework (Enterprise.Scheduling, Enterprise.Ui.Mmc.Presentation.TaskManaging): a task run on a server, started and aborted from the console, its state followed.
using System;
using System.Windows.Input;
using Enterprise.Common.Threading;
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

    public interface ITaskManagementService
    {
        void StartTask(string taskId);

        void AbortTask(string taskId);

        TaskState GetTaskState(string taskId);
    }
}

namespace Enterprise.Ui.Mmc.Presentation.TaskManaging
{
    using Enterprise.Scheduling;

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
        event EventHandler<TaskStateUpdatedEventArgs> TaskStateUpdated;

        ICommand Run { get; }

        ICommand Abort { get; }
    }

    public sealed class AsyncRemoteTaskOperator : IAsyncRemoteTaskOperator
    {
        private readonly ITaskManagementService _service;
        private readonly string _taskId;
        private readonly IJobExecuter _jobExecuter;
        private readonly IUiJobExecuter _uiJobExecuter;
        private readonly IDelayedJobExecuter _delayedJobExecuter;
        private readonly TimeSpan _pollingPeriod;
        private readonly Action<Exception> _onError;
        private int _polling;

        public AsyncRemoteTaskOperator(ITaskManagementService service, string taskId, IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IDelayedJobExecuter delayedJobExecuter, TimeSpan pollingPeriod, Action<Exception> onError)
        {
            _service = service;
            _taskId = taskId;
            _jobExecuter = jobExecuter;
            _uiJobExecuter = uiJobExecuter;
            _delayedJobExecuter = delayedJobExecuter;
            _pollingPeriod = pollingPeriod;
            _onError = onError;
            Run = new CommandSkeleton(() => Call(() => _service.StartTask(_taskId)));
            Abort = new CommandSkeleton(() => Call(() => _service.AbortTask(_taskId)));
        }

        public event EventHandler<TaskStateUpdatedEventArgs> TaskStateUpdated = delegate { };

        public ICommand Run { get; private set; }

        public ICommand Abort { get; private set; }

        public void Refresh()
        {
            Call(Enterprise.Common.Actions.DoNothing);
        }

        private void Call(Action call)
        {
            _jobExecuter.Add(() =>
            {
                try
                {
                    call();
                    UpdateState();
                }
                catch (Exception exception)
                {
                    _onError(exception);
                }
            });
        }

        private void UpdateState()
        {
            var state = _service.GetTaskState(_taskId);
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
