// Stand-in for the maker's framework (Enterprise.Common.Threading): jobs posted to a synchronization context.
namespace Enterprise.Common.Threading
{
    public sealed class JobExecuterWithSynchronizationContext : IUiJobExecuter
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

        public void Dispose()
        {
        }
    }
}
