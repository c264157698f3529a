/*
 * Serializable kinds of Processor stop rule, used with StopValue and StopTime; values are 0, 5 and
 * 10.
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public enum ProcessorStopType : int
    {
        [EnumMember]
        TimeOfConstantWork = 0,
        [EnumMember]
        ProducedAmount = 5,
        [EnumMember]
        RealizedAmount = 10
    }
}
