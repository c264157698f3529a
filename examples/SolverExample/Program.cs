// Sends a small plan to the solver at the address given as the argument, waits for the run to end
// and prints what it found.
using System;
using System.ServiceModel;
using System.Threading;
using Think.ProblemSolver.Client;
using Think.ProblemSolver.Client.Data;

// The first command-line argument, when given, replaces this default endpoint address.
var address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/solver.svc";
// Each ISolver call below goes over this SOAP channel on a plain BasicHttpBinding.
var solver = new ChannelFactory<ISolver>(new BasicHttpBinding(), new EndpointAddress(address)).CreateChannel();

// Pairs a processor id with its time per piece for one job's Processors list.
ProcessorInfo On(long processorId, float timeToProduceSinglePiece)
{
    return new ProcessorInfo { Id = processorId, TimeToProduceSinglePiece = timeToProduceSinglePiece };
}

var plan = new Plan
{
    Start = 0,
    DeadLine = 480,
    Strategy = PlanStrategy.MinimalTime,
    BreakCalculationWhenConsidered = 200,
    Jobs = new[]
    {
        new Job { Id = 1, Priority = 1, Quantity = 100, Processors = new[] { On(1, 1.5f), On(2, 2f) } },
        new Job { Id = 2, Priority = 2, Quantity = 40, DeadLine = 120, Processors = new[] { On(1, 2.5f) } },
        new Job { Id = 3, Priority = 2, Quantity = 60, Processors = new[] { On(2, 3f) } },
        new Job { Id = 4, Priority = 3, Quantity = 250, DeadLine = 300, Processors = new[] { On(1, 1f), On(2, 1.2f) } },
    },
};
// The constructor takes the finished plan, so this is set after the initializer rather than inside
// it; the weight tests show that its weights change with Strategy.
plan.PenalityConfiguration = new PenalityConfiguration(plan);

var id = solver.SolverStart(plan);
var status = solver.SolverStatus(id);
// There is no time limit: the loop waits as long as the run stays Pending or InProgress, and it
// polls every 100 ms.
while (status.Status == Status.Pending || status.Status == Status.InProgress)
{
    Thread.Sleep(100);
    status = solver.SolverStatus(id);
}

var result = solver.SolverResult(id);
Console.WriteLine($"Run {id}: {result.Status} {result.ErrorMessage}");
// A null Results is treated as no results, so the loop simply prints nothing.
foreach (var job in result.Results ?? Array.Empty<Result>())
{
    Console.WriteLine($"  job {job.JobId} on processor {job.ProcessorId}: {job.Start}-{job.End}, {job.Quantity} pieces, success {job.Success}: {job.Description}");
}
var stats = result.Stats;
if (stats != null)
{
    Console.WriteLine($"Stats: {stats.Iterations} iterations, {stats.ConsideredValidResults} of {stats.ConsideredResults} results valid, "
        + $"iteration {stats.MinIterationTime:F3}-{stats.MaxIterationTime:F3} ms, preparation {stats.PreparationTime:F3} ms, total {stats.TotalTime:F3} ms");
}
foreach (var text in solver.SolverTranslations())
{
    Console.WriteLine($"Translation {text.Key}: {text.Value}");
}
foreach (var run in solver.SolverJobs())
{
    Console.WriteLine($"Run listed: {run.Id} {run.Status}");
}
// Prints the bool that SolverRelease returns for this run id.
Console.WriteLine($"Released: {solver.SolverRelease(id)}");
