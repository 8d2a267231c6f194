/*
 * Tests for AsyncBatchRemoteOperationsPerformer and for the job scheduling pieces beneath it. They
 * run on real thread-pool and timer executers, use short real delays, and make blocking operations
 * wait on events. Each batch is built by CreatePerformer. Its operations put one text line per
 * host into the shared _reports queue: "host: ready" on success and "host: ExceptionTypeName" on
 * failure. Tests wait for an expected number of reports and then compare them sorted, because
 * hosts can answer in any order. The scheduler tests check that disposing a job cancels its
 * follow-up work and that due times follow the scheduler's own clock.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using Enterprise.Common;
using Enterprise.Common.Threading;
using Ui.Mmc.Implementation.AsyncBatchRemoteOperations;
using Ui.Mmc.Implementation.Nodes.ProfileList.Profile.ViewModel;
using Xunit;

namespace Ui.Mmc.Implementation.Tests
{
    public class AsyncBatchRemoteOperationsPerformerTests : IDisposable
    {
        private readonly ThreadPoolJobExecuter _jobExecuter = new ThreadPoolJobExecuter(Actions.DoNothing);
        private readonly UiThread _uiThread = new UiThread(Actions.DoNothing);
        /// <summary>
        /// Written to concurrently by Operation callbacks on worker threads, so it has to be a
        /// concurrent collection.
        /// </summary>
        private readonly ConcurrentQueue<string> _reports = new ConcurrentQueue<string>();

        /// <summary>
        /// The same thread-pool executer is passed directly, wrapped in a TimerDelayedJobExecuter,
        /// and passed again, so all work and all delays run on one pool.
        /// </summary>
        private AsyncBatchRemoteOperationsPerformer CreatePerformer(TimeSpan singleHostTimeout, int degreeOfParallelism)
        {
            return new AsyncBatchRemoteOperationsPerformer(_jobExecuter, new TimerDelayedJobExecuter(_jobExecuter), _jobExecuter, new CurrentTimeProvider(), singleHostTimeout, degreeOfParallelism, _uiThread);
        }

        /// <summary>
        /// Gives up after 20 seconds without throwing, so a report that never arrives shows up as a
        /// failed assertion afterwards.
        /// </summary>
        private void WaitForReports(int count)
        {
            SpinWait.SpinUntil(() => _reports.Count >= count, TimeSpan.FromSeconds(20));
        }

        [Fact]
        public void AHostThatDoesNotAnswerInTimeIsReportedAsTimedOutWhileOthersAnswer()
        {
            // The slow host blocks on this event for up to 10 seconds, far longer than the 300 ms
            // per-host timeout.
            using (var slowHostReleased = new ManualResetEventSlim())
            {
                CreatePerformer(TimeSpan.FromMilliseconds(300), 4).StartBatchRemoteOperations(new[]
                {
                    new Operation("mail1", _reports, () => { }),
                    new Operation("slow", _reports, () => slowHostReleased.Wait(TimeSpan.FromSeconds(10)))
                });
                // One report from each host: mail1 answers at once, and slow is expected to be
                // reported through OnResultRetrievingError with a TimeoutException.
                WaitForReports(2);
                // Releases the blocked operation before the using block disposes the event it is
                // still waiting on.
                slowHostReleased.Set();
            }

            Assert.Equal(new[] { "mail1: ready", "slow: TimeoutException" }, _reports.OrderBy(report => report));
        }

        [Fact]
        public void AStoppedBatchAsksNoFurtherHostsAlsoOnceTheListOfItsHostsIsIn()
        {
            // Runs the same check twice: once with a list of ready-made operations, and once with
            // the overload that takes a host list, a per-host function and a report callback.
            AssertAStoppedBatchAsksNoFurtherHosts((performer, ask) => performer.StartBatchRemoteOperations(Enumerable.Range(1, 3).Select(index => new Operation("mail" + index, _reports, ask)).ToList()));
            AssertAStoppedBatchAsksNoFurtherHosts((performer, ask) => performer.StartBatchRemoteOperations(() => new[] { "mail1", "mail2", "mail3" }, host =>
            {
                ask();
                return host;
            }, _reports.Enqueue));
        }

        /// <summary>
        /// With one host at a time and a 10-second timeout, the first host blocks inside ask. The
        /// batch is disposed while it blocks. Then the host is released and 300 ms are allowed for
        /// more work. The count must still be 1, so hosts 2 and 3 were never asked.
        /// </summary>
        private void AssertAStoppedBatchAsksNoFurtherHosts(Func<AsyncBatchRemoteOperationsPerformer, Action, IDisposable> startBatch)
        {
            using (var firstHostReleased = new ManualResetEventSlim())
            {
                var asked = 0;
                var batch = startBatch(CreatePerformer(TimeSpan.FromSeconds(10), 1), () =>
                {
                    Interlocked.Increment(ref asked);
                    firstHostReleased.Wait(TimeSpan.FromSeconds(10));
                });
                SpinWait.SpinUntil(() => asked == 1, TimeSpan.FromSeconds(10));
                // Dispose runs on the UI thread through Send, not on the test thread.
                _uiThread.Send(batch.Dispose);
                firstHostReleased.Set();
                Thread.Sleep(300);

                Assert.Equal(1, asked);
            }
        }

        [Fact]
        public void HostsWaitingForTheirTurnAreGivenTheirWholeTimeFromTheirOwnStart()
        {
            // Timeout 1 s, one host at a time, 400 ms per host. mail3 starts at about 800 ms and
            // ends at about 1200 ms, which is past 1 s from the batch start but within 1 s of its
            // own start. It is expected to be ready, so the timeout must count from each host's
            // own start.
            CreatePerformer(TimeSpan.FromSeconds(1), 1).StartBatchRemoteOperations(Enumerable.Range(1, 3).Select(index => new Operation("mail" + index, _reports, () => Thread.Sleep(400))).ToList());
            WaitForReports(3);

            Assert.Equal(new[] { "mail1: ready", "mail2: ready", "mail3: ready" }, _reports.OrderBy(report => report));
        }

        [Fact]
        public void TheSchedulerCancelsWhatADisposedJobScheduledAndADelayedJobWhoseDelayIsOver()
        {
            using (var blockerReleased = new ManualResetEventSlim())
            using (var followUpScheduled = new ManualResetEventSlim())
            {
                var ran = new ConcurrentQueue<string>();
                var scheduler = new JobExecutingScheduler(new CurrentTimeProvider(), _jobExecuter, new TimerDelayedJobExecuter(_jobExecuter));
                // Recursive Rx-style scheduling with state 0. The job schedules a follow-up 200 ms
                // later and returns its handle, then signals that the follow-up exists.
                var job = scheduler.Schedule(0, (self, _) =>
                {
                    var followUp = self.Schedule(TimeSpan.FromMilliseconds(200), () => ran.Enqueue("follow-up"));
                    followUpScheduled.Set();
                    return followUp;
                });
                followUpScheduled.Wait(TimeSpan.FromSeconds(10));
                // Disposing the outer job before the 200 ms pass must also cancel the follow-up it
                // scheduled.
                job.Dispose();

                // The one slot of this wrapper is taken by a job that blocks until it is released.
                var oneAtATime = new LimitedDegreeOfParallelismJobExecuterWrapper(_jobExecuter, 1);
                oneAtATime.Add(() => blockerReleased.Wait(TimeSpan.FromSeconds(10)));
                // The 50 ms delay runs out at once, but the job then waits behind the blocker. It
                // is disposed at about 300 ms, while still queued, and must not run after the
                // blocker is released.
                var delayed = new JobExecutingScheduler(new CurrentTimeProvider(), oneAtATime, new TimerDelayedJobExecuter(_jobExecuter)).Schedule(TimeSpan.FromMilliseconds(50), () => ran.Enqueue("delayed"));
                Thread.Sleep(300);
                delayed.Dispose();
                blockerReleased.Set();
                Thread.Sleep(300);

                Assert.Empty(ran);
            }
        }

        [Fact]
        public void TheSchedulerRunsAJobDueAtATimeByItsOwnClock()
        {
            using (var ran = new ManualResetEventSlim())
            {
                // This clock reports the current time shifted by one hour.
                var scheduler = new JobExecutingScheduler(new ClockAnHourAhead(), _jobExecuter, new TimerDelayedJobExecuter(_jobExecuter));

                // The due time is absolute and read from the scheduler's own clock. The job is
                // expected to run within 10 seconds, so the wait must be worked out against that
                // clock and not against the system time.
                scheduler.Schedule(scheduler.Now.AddMilliseconds(100), ran.Set);

                Assert.True(ran.Wait(TimeSpan.FromSeconds(10)));
            }
        }

        public void Dispose()
        {
            _uiThread.Dispose();
        }

        /// <summary>
        /// Shifts both the UTC and the local time by one hour. Conversion and UTC offset are left
        /// unshifted.
        /// </summary>
        private sealed class ClockAnHourAhead : ICurrentTimeProvider
        {
            public DateTime GetCurrentUtcTime()
            {
                return DateTime.UtcNow.AddHours(1);
            }

            public DateTime GetCurrentLocalTime()
            {
                return DateTime.Now.AddHours(1);
            }

            public DateTime ToLocalTime(DateTime utcTime)
            {
                return utcTime.ToLocalTime();
            }

            public TimeSpan GetUtcOffset()
            {
                return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
            }
        }

        /// <summary>
        /// A per-host operation whose result is its host name. ask is called first and may block or
        /// count calls, as the tests need.
        /// </summary>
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
                // Only the exception type name is recorded, so a test can expect text such as
                // "slow: TimeoutException".
                _reports.Enqueue(_host + ": " + exception.GetType().Name);
            }
        }
    }
}
