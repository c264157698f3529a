/*
 * Data contracts the solver service returns. SolverJob reports one job's Guid, Status, iteration
 * count, counters and timings, and ISolver returns it from SolverStatus and, as an array, from
 * SolverJobs. SolverResult, returned by ISolver.SolverResult, carries a Status, an optional
 * ErrorMessage, the Result entries and a Stats block. Stats repeats SolverJob's counters and
 * timings and adds TotalTime.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public class SolverJob
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Status Status { get; set; }

        [DataMember]
        public double MaxIterationTime { get; set; }

        [DataMember]
        public double MinIterationTime { get; set; }

        [DataMember]
        public double PreparationTime { get; set; }

        [DataMember]
        public long ConsideredValidResults { get; set; }

        [DataMember]
        public long ConsideredResults { get; set; }

        [DataMember]
        public long Iterations { get; set; }
    }

    /// <summary>
    /// ErrorMessage, Results and Stats are all nullable, so callers check each before use.
    /// </summary>
    [DataContract]
    public class SolverResult
    {
        [DataMember]
        public Status Status { get; set; }

        [DataMember]
        public string? ErrorMessage { get; set; }

        [DataMember]
        public Result[]? Results { get; set; }

        [DataMember]
        public Stats? Stats { get; set; }
    }

    [DataContract]
    public class Stats
    {
        [DataMember]
        public long Iterations { get; set; }

        [DataMember]
        public long ConsideredResults { get; set; }

        [DataMember]
        public long ConsideredValidResults { get; set; }

        [DataMember]
        public double MinIterationTime { get; set; }

        [DataMember]
        public double MaxIterationTime { get; set; }

        [DataMember]
        public double PreparationTime { get; set; }

        [DataMember]
        public double TotalTime { get; set; }
    }

    /// <summary>
    /// One entry of a solution, linking a JobId and ProcessorId with a Start–End span, a decimal
    /// Quantity, a Success flag and a Description; the debugger shows all of these.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("JID:{JobId};PID:{ProcessorId};T:{Start}-{End};Q:{Quantity};V:{Success};DESC:{Description};")]
    public class Result
    {
        [DataMember]
        public long JobId { get; set; }

        [DataMember]
        public long ProcessorId { get; set; }

        [DataMember]
        public long Start { get; set; }

        [DataMember]
        public long End { get; set; }

        [DataMember]
        public decimal Quantity { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Same ResourceQuantity pair as ProcessorInfo.NecessaryResources; nullable.
        /// </summary>
        [DataMember]
        public ResourceQuantity[]? UsedResources { get; set; }
    }
}
