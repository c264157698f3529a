/*
 * Objective choices for Plan.Strategy; PenalityConfiguration(Plan) maps each of the four values to
 * its own penalty weights.
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    public enum PlanStrategy : int
    {
        [EnumMember]
        MinimalTime = 0,
        [EnumMember]
        MinimalFeatureChange = 1,
        [EnumMember]
        MinimalZeroFeatureChange = 2,
        [EnumMember]
        AlignToPriority = 3,
    }
}
