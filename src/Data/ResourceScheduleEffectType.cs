/*
 * Serializable effect of a ResourceConfiguration on scheduling;
 * ResourceConfiguration.ScheduleEffect defaults to None (0).
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public enum ResourceScheduleEffectType : int
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Proportional = 1,
        [EnumMember]
        Required = 2
    }
}
