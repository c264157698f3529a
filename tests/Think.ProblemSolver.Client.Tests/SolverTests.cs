using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Think.ProblemSolver.Client.Data;
using Think.ProblemSolver.Client.Stubs;
using Xunit;

namespace Think.ProblemSolver.Client.Tests
{
    /// <summary>
    /// Calls the solver stand-in over WCF, hosted in-process on a free loopback port.
    /// </summary>
    public class SolverTests : IAsyncLifetime
    {
        /// <summary>
        /// Assigned in InitializeAsync, which runs before any test touches it.
        /// </summary>
        private WebApplication app = null!;
        private ISolver solver = null!;

        public async Task InitializeAsync()
        {
            // Port 0 lets the operating system pick a free port; the real bound address is read
            // back from app.Urls once the app has started.
            app = SolverHost.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await app.StartAsync();
            // This path must match the one that SolverHost maps the SOAP endpoint to.
            var address = new EndpointAddress(app.Urls.First() + "/solver.svc");
            solver = new ChannelFactory<ISolver>(new BasicHttpBinding(), address).CreateChannel();
        }

        public async Task DisposeAsync()
        {
            await app.DisposeAsync();
        }

        /// <summary>
        /// A deadline of 0 is passed for jobs 1 and 2, and the assertions below expect both of them
        /// on time against the plan's DeadLine of 100.
        /// </summary>
        private static Job Job(long id, long deadLine, decimal quantity, params ProcessorInfo[] processors)
        {
            return new Job { Id = id, DeadLine = deadLine, Quantity = quantity, Processors = processors };
        }

        [Fact]
        public void RunSolvesThePlanAndIsReleased()
        {
            var transition = new FeatureTransition { CurrentValue = 1, DestinationValue = 2 };
            var fast = new ProcessorInfo { Id = 1, TimeToProduceSinglePiece = 2 };
            var slow = new ProcessorInfo { Id = 2, TimeToProduceSinglePiece = 10 };
            var plan = new Plan
            {
                DeadLine = 100,
                BreakCalculationWhenConsidered = 20,
                Jobs = new[]
                {
                    Job(1, 0, 10, fast, slow),
                    Job(2, 0, 5, fast, slow),
                    Job(3, 50, 10, slow),
                },
            };
            // ProcessorId is never set on this transition, yet the check on the returned plan
            // expects -1 for it.
            plan.Jobs[0].Features = new[] { new FeatureSet { Feature = new Feature { Id = 7, Transitions = new[] { transition } }, Value = 1 } };
            // Strategy is left unset, and the later 1.1 check matches the MinimalTime row of the
            // weight test.
            plan.PenalityConfiguration = new PenalityConfiguration(plan);

            var id = solver.SolverStart(plan);
            var status = solver.SolverStatus(id);
            // Polls at most 100 times at 50 ms each, about 5 s; a run still going after that fails
            // the Completed check instead of hanging the test.
            for (var tries = 0; tries < 100 && (status.Status == Status.Pending || status.Status == Status.InProgress); tries++)
            {
                Thread.Sleep(50);
                status = solver.SolverStatus(id);
            }

            Assert.Equal(Status.Completed, status.Status);
            // Exactly 20, the plan's BreakCalculationWhenConsidered.
            Assert.Equal(20, status.ConsideredResults);
            var result = solver.SolverResult(id);
            Assert.Equal(Status.Completed, result.Status);
            // Job 3 can only use the slow processor: 10 pieces times 10 gives 100, so starting at
            // 0 it ends at 100, past its deadline of 50. Jobs 1 and 2 fit on the fast processor by
            // 30 (20 plus 10). Their order can vary, so only success is checked for them.
            Assert.Equal(new[] { (1L, true), (2L, true), (3L, false) },
                result.Results!.OrderBy(job => job.JobId).Select(job => (job.JobId, job.Success)));
            Assert.Equal(100, result.Results!.Single(job => job.JobId == 3).End);

            var received = solver.SolverGetPlan(id);
            Assert.Equal(100, received.DeadLine);
            Assert.Equal(-1, received.Jobs![0].Features![0].Feature.Transitions![0].ProcessorId);
            // TranslationStrings is never set, but it must come back as an empty collection;
            // xUnit's Assert.Empty rejects null.
            Assert.Empty(received.TranslationStrings);
            Assert.Equal(1.1f, received.PenalityConfiguration.OverAllItemTimePenalityMagnifier);

            Assert.Contains(solver.SolverJobs(), job => job.Id == id);
            // The blob is the result as JSON text, which should hold a JobId field of 3.
            Assert.Contains("\"JobId\":3", solver.SolverResultBlob(id));
            Assert.True(solver.SolverRelease(id));
            // The run was already removed by the first release, so releasing it again returns
            // false.
            Assert.False(solver.SolverRelease(id));
        }

        [Fact]
        public void CancelStopsARun()
        {
            // Both stop limits are long.MaxValue, so the run cannot complete before the cancel
            // below reaches it.
            var plan = new Plan
            {
                DeadLine = 100,
                BreakCalculationWhenConsidered = long.MaxValue,
                BreakCalculationWhenConsideredValid = long.MaxValue,
                Jobs = new[] { Job(1, 0, 10, new ProcessorInfo { Id = 1, TimeToProduceSinglePiece = 1 }) },
            };

            var id = solver.SolverStart(plan);

            // Cancel right after start must return true, meaning the run was still Pending or
            // InProgress; a second cancel returns false once the run is Cancelled.
            Assert.True(solver.SolverCancel(id));
            Assert.Equal(Status.Cancelled, solver.SolverStatus(id).Status);
            Assert.False(solver.SolverCancel(id));
        }
    }
}
