/*
 * Lifecycle states of a solver job, Pending through Cancelled, reported by SolverJob.Status and
 * SolverResult.Status.
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public enum Status
    {
        [EnumMember]
        Pending = 0,

        [EnumMember]
        InProgress = 1,

        [EnumMember]
        Completed = 2,

        [EnumMember]
        Failed = 3,

        [EnumMember]
        Cancelled = 4
    }

}
