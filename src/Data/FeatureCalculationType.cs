/*
 * Serializable enum choosing Grouped (0) or Totalized (1) for a Feature's CalculationType.
 */
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{
    [DataContract]
    public enum FeatureCalculationType : int
    {
        [EnumMember]
        Grouped = 0,
        [EnumMember]
        Totalized = 1
    }
}
