// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.TaskManaging): starts a task of the product's service on a server, off the UI thread.
using System;
using System.Windows.Input;
using Enterprise.Common.Services;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Enterprise.Ui.Mmc.Presentation.TaskManaging
{
    public interface IRemoteTaskManager
    {
        void StartTask(string taskName);
    }

    public interface IAsyncRemoteTaskOperator
    {
        ICommand Run { get; }

        event Action TaskStarted;
    }

    public sealed class AsyncRemoteTaskOperator : IAsyncRemoteTaskOperator
    {
        public AsyncRemoteTaskOperator(Func<IProvider> getProvider, string taskName, IJobExecuter jobExecuter, IUiJobExecuter uiJobExecuter, IGeneralErrorPresenter errorPresenter)
        {
            Run = new CommandSkeleton(() => jobExecuter.Add(() =>
            {
                try
                {
                    getProvider().GetService<IRemoteTaskManager>().StartTask(taskName);
                    uiJobExecuter.Add(() => TaskStarted());
                }
                catch (Exception exception) when (!Enterprise.Common.ExceptionHandling.IsCritical(exception))
                {
                    uiJobExecuter.Add(() => errorPresenter.PresentError(exception));
                }
            }));
        }

        public ICommand Run { get; private set; }

        public event Action TaskStarted = delegate { };
    }
}
