// Stand-in for the maker's framework (Enterprise.Common.Threading): loads data off the UI thread and applies it on the UI thread.
using System;

namespace Enterprise.Common.Threading
{
    public interface ILoader
    {
        void Load();
    }

    public abstract class AsyncDataLoaderBase : ILoader
    {
        private readonly IUiJobExecuter _uiJobExecuter;

        protected AsyncDataLoaderBase(IUiJobExecuter uiJobExecuter)
        {
            _uiJobExecuter = uiJobExecuter;
        }

        public void Load()
        {
            var apply = GetDataApplier();
            var context = _uiJobExecuter as ISynchronizationContext;
            if (context != null)
            {
                context.Send(apply);
            }
            else
            {
                _uiJobExecuter.Add(apply);
            }
        }

        protected abstract Action GetDataApplier();
    }

    public sealed class JobExecuterWithSynchronizationContext : IUiJobExecuter, ISynchronizationContext
    {
        private readonly ISynchronizationContext _context;

        public JobExecuterWithSynchronizationContext(ISynchronizationContext context)
        {
            _context = context;
        }

        public void Add(Job job)
        {
            _context.Post(job.Action);
        }

        public void Send(Action action)
        {
            _context.Send(action);
        }

        public void Await(Action action)
        {
            _context.Send(action);
        }

        public void Post(Action action)
        {
            _context.Post(action);
        }

        public void Dispose()
        {
        }
    }
}
