using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Enterprise.Common;
using Enterprise.Common.Threading;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class AsyncBatchRemoteOperationsPerformerTests : IDisposable
    {
        private readonly ThreadPoolJobExecuter _jobExecuter = new ThreadPoolJobExecuter(Actions.DoNothing);
        private readonly UiThread _uiThread = new UiThread(Actions.DoNothing);
        private readonly ConcurrentQueue<string> _reports = new ConcurrentQueue<string>();

        private AsyncBatchRemoteOperationsPerformer CreatePerformer(TimeSpan singleHostTimeout, int degreeOfParallelism)
        {
            return new AsyncBatchRemoteOperationsPerformer(_jobExecuter, new TimerDelayedJobExecuter(_jobExecuter), _jobExecuter, new CurrentTimeProvider(), singleHostTimeout, degreeOfParallelism, _uiThread);
        }

        private void WaitForReports(int count)
        {
            SpinWait.SpinUntil(() => _reports.Count >= count, TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void AHostThatDoesNotAnswerInTimeIsReportedAsTimedOutWhileOthersAnswer()
        {
            using (var slowHostReleased = new ManualResetEventSlim())
            {
                CreatePerformer(TimeSpan.FromMilliseconds(300), 4).StartBatchRemoteOperations(new[]
                {
                    new Operation("mail1", _reports, () => { }),
                    new Operation("slow", _reports, () => slowHostReleased.Wait(TimeSpan.FromSeconds(10)))
                });
                WaitForReports(2);
                slowHostReleased.Set();
            }

            Assert.Equal(new[] { "mail1: ready", "slow: TimeoutException" }, _reports.OrderBy(report => report));
        }

        [Fact]
        public void AStoppedBatchAsksNoFurtherHosts()
        {
            using (var firstHostReleased = new ManualResetEventSlim())
            {
                var asked = 0;
                var batch = CreatePerformer(TimeSpan.FromSeconds(10), 1).StartBatchRemoteOperations(Enumerable.Range(1, 3).Select(index => new Operation("mail" + index, _reports, () =>
                {
                    Interlocked.Increment(ref asked);
                    firstHostReleased.Wait(TimeSpan.FromSeconds(10));
                })).ToList());
                SpinWait.SpinUntil(() => asked == 1, TimeSpan.FromSeconds(10));
                batch.Dispose();
                firstHostReleased.Set();
                Thread.Sleep(300);

                Assert.Equal(1, asked);
            }
        }

        public void Dispose()
        {
            _uiThread.Dispose();
        }

        private sealed class Operation : IAsyncOperation<string>
        {
            private readonly string _host;
            private readonly ConcurrentQueue<string> _reports;
            private readonly Action _ask;

            public Operation(string host, ConcurrentQueue<string> reports, Action ask)
            {
                _host = host;
                _reports = reports;
                _ask = ask;
            }

            public string GetResult()
            {
                _ask();
                return _host;
            }

            public void OnResultReady(string result)
            {
                _reports.Enqueue(result + ": ready");
            }

            public void OnResultRetrievingError(Exception exception)
            {
                _reports.Enqueue(_host + ": " + exception.GetType().Name);
            }
        }
    }
}
