// A plain stand-in for the remote solver service, not the real optimizer: it lays each job on the
// processor where it ends first and keeps the pass with the lowest deadline and end-time penalty.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Think.ProblemSolver.Client.Data;

namespace Think.ProblemSolver.Client.Stubs
{
    public class SolverService : ISolver
    {
        private const string OnTime = "Solver.OnTime";
        private const string Late = "Solver.Late";
        private const string NoProcessor = "Solver.NoProcessor";

        private static readonly TranslationString[] Translations =
        {
            new TranslationString { Key = OnTime, Value = "Ends by its deadline" },
            new TranslationString { Key = Late, Value = "Ends past its deadline" },
            new TranslationString { Key = NoProcessor, Value = "No processor can make this job" },
        };

        private readonly ConcurrentDictionary<Guid, Run> runs = new ConcurrentDictionary<Guid, Run>();

        private class Run
        {
            public Plan Plan { get; set; } = null!;
            public SolverJob Job { get; } = new SolverJob();
            public Stopwatch Watch { get; } = new Stopwatch();
            public Result[]? Results { get; set; }
            public string? ErrorMessage { get; set; }

            public bool Active => Job.Status == Status.Pending || Job.Status == Status.InProgress;
        }

        public Guid SolverStart(Plan plan)
        {
            var run = new Run { Plan = plan };
            run.Job.Id = Guid.NewGuid();
            runs[run.Job.Id] = run;
            Task.Run(() => Solve(run));
            return run.Job.Id;
        }

        public SolverJob SolverStatus(Guid id)
        {
            return Read(id, Snapshot)!;
        }

        public Plan SolverGetPlan(Guid id)
        {
            return Read(id, run => run.Plan)!;
        }

        public SolverResult SolverResult(Guid id)
        {
            return Read(id, run =>
            {
                var job = Snapshot(run);
                return new SolverResult
                {
                    Status = job.Status,
                    ErrorMessage = run.ErrorMessage,
                    Results = run.Results,
                    Stats = new Stats
                    {
                        Iterations = job.Iterations,
                        ConsideredResults = job.ConsideredResults,
                        ConsideredValidResults = job.ConsideredValidResults,
                        MinIterationTime = job.MinIterationTime,
                        MaxIterationTime = job.MaxIterationTime,
                        PreparationTime = job.PreparationTime,
                        TotalTime = run.Watch.Elapsed.TotalMilliseconds,
                    },
                };
            })!;
        }

        public string SolverResultBlob(Guid id)
        {
            var result = SolverResult(id);
            if (result == null)
            {
                return null!;
            }
            using var stream = new MemoryStream();
            new DataContractJsonSerializer(typeof(SolverResult)).WriteObject(stream, result);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public bool SolverCancel(Guid id)
        {
            return Read(id, run =>
            {
                if (!run.Active)
                {
                    return false;
                }
                run.Job.Status = Status.Cancelled;
                return true;
            });
        }

        public bool SolverRelease(Guid id)
        {
            SolverCancel(id);
            return runs.TryRemove(id, out _);
        }

        public SolverJob[] SolverJobs()
        {
            return runs.Keys.Select(SolverStatus).Where(job => job != null).ToArray();
        }

        public TranslationString[] SolverTranslations()
        {
            return Translations;
        }

        private static SolverJob Snapshot(Run run)
        {
            return new SolverJob
            {
                Id = run.Job.Id,
                Status = run.Job.Status,
                MaxIterationTime = run.Job.MaxIterationTime,
                MinIterationTime = run.Job.MinIterationTime,
                PreparationTime = run.Job.PreparationTime,
                ConsideredValidResults = run.Job.ConsideredValidResults,
                ConsideredResults = run.Job.ConsideredResults,
                Iterations = run.Job.Iterations,
            };
        }

        private T? Read<T>(Guid id, Func<Run, T> read)
        {
            if (!runs.TryGetValue(id, out var run))
            {
                return default;
            }
            lock (run)
            {
                return read(run);
            }
        }

        private static void Solve(Run run)
        {
            var plan = run.Plan;
            lock (run)
            {
                if (!run.Active)
                {
                    return;
                }
                run.Watch.Start();
                run.Job.Status = Status.InProgress;
                if (plan.Jobs == null || plan.Jobs.Length == 0)
                {
                    run.Job.Status = Status.Failed;
                    run.ErrorMessage = "The plan has no jobs to schedule.";
                    run.Watch.Stop();
                    return;
                }
            }
            var order = plan.Jobs.OrderBy(job => job.Priority).ThenBy(job => DeadLine(plan, job)).ToArray();
            var random = new Random();
            var bestPenality = double.MaxValue;
            lock (run)
            {
                run.Job.PreparationTime = run.Watch.Elapsed.TotalMilliseconds;
            }
            while (true)
            {
                var passStart = run.Watch.Elapsed.TotalMilliseconds;
                var results = Pass(plan, order, out var penality);
                var passTime = run.Watch.Elapsed.TotalMilliseconds - passStart;
                lock (run)
                {
                    if (run.Job.Status != Status.InProgress)
                    {
                        break;
                    }
                    run.Job.Iterations++;
                    run.Job.ConsideredResults++;
                    if (results.All(result => result.Success))
                    {
                        run.Job.ConsideredValidResults++;
                    }
                    run.Job.MinIterationTime = run.Job.Iterations == 1 ? passTime : Math.Min(run.Job.MinIterationTime, passTime);
                    run.Job.MaxIterationTime = Math.Max(run.Job.MaxIterationTime, passTime);
                    if (penality < bestPenality)
                    {
                        bestPenality = penality;
                        run.Results = results;
                    }
                    if (run.Job.ConsideredValidResults >= plan.BreakCalculationWhenConsideredValid
                        || run.Job.ConsideredResults >= plan.BreakCalculationWhenConsidered)
                    {
                        run.Job.Status = Status.Completed;
                        break;
                    }
                }
                order = order.OrderBy(job => random.Next()).ToArray();
            }
            run.Watch.Stop();
        }

        private static Result[] Pass(Plan plan, Job[] order, out double penality)
        {
            var processorEnds = new Dictionary<long, long>();
            var results = new List<Result>();
            var weights = plan.PenalityConfiguration;
            penality = 0;
            foreach (var job in order)
            {
                Result? best = null;
                foreach (var processor in job.Processors ?? Array.Empty<ProcessorInfo>())
                {
                    var start = Math.Max(Math.Max(plan.Start, job.StartTime), processorEnds.GetValueOrDefault(processor.Id, long.MinValue));
                    var end = start + (long)Math.Ceiling(job.Quantity * (decimal)processor.TimeToProduceSinglePiece);
                    if (best == null || end < best.End)
                    {
                        best = new Result { JobId = job.Id, ProcessorId = processor.Id, Start = start, End = end, Quantity = job.Quantity };
                    }
                }
                if (best == null)
                {
                    results.Add(new Result { JobId = job.Id, Quantity = job.Quantity, Description = Text(plan, NoProcessor) });
                    continue;
                }
                var overdue = Math.Max(0, best.End - DeadLine(plan, job));
                best.Success = overdue == 0;
                best.Description = Text(plan, best.Success ? OnTime : Late);
                processorEnds[best.ProcessorId] = best.End;
                penality += weights.DeadLineOverdueMagnifier * overdue + weights.JobEndTimePenalityMagnifier * (best.End - plan.Start);
                results.Add(best);
            }
            return results.ToArray();
        }

        private static string Text(Plan plan, string key)
        {
            var text = plan.TranslationStrings?.FirstOrDefault(text => text.Key == key) ?? Translations.First(text => text.Key == key);
            return text.Value;
        }

        private static long DeadLine(Plan plan, Job job)
        {
            return job.DeadLine != 0 ? job.DeadLine : plan.DeadLine;
        }
    }
}
