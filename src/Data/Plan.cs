/*
 * Data contracts for one scheduling problem sent to the solver, all marked DataMember so the whole
 * graph serializes as one Plan. A Plan holds jobs, processors, warehouse stock, resource settings,
 * penalty weights and translation strings. The parts refer to each other through long ids such as
 * Job.ParentId, SubJob.JobId, ProcessorInfo.Id and ResourceQuantity.ResourceId rather than object
 * references. FeatureSet attaches a Feature value to jobs, processors and availability windows.
 * PenalityConfiguration holds the cost weights, and its Plan constructor overrides some defaults
 * by Strategy, so Strategy has to be set before that constructor is called.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Think.ProblemSolver.Client.Data
{

    /// <summary>
    /// Root object passed to ISolver.SolverStart and returned by SolverGetPlan; the debugger shows
    /// Strategy and the Start–DeadLine span.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("T:{Strategy};FT:{Start}-{DeadLine}")]
    public class Plan
    {
        [DataMember]
        public string? BlobPlan { get; set; }

        [DataMember]
        public long Start { get; set; }

        [DataMember]
        public long DeadLine { get; set; }

        [DataMember]
        public PlanStrategy Strategy { get; set; }

        /// <summary>
        /// Jobs, Processors, WarehouseStates and Resources are nullable and have no initializer, so
        /// a new Plan has all four null.
        /// </summary>
        [DataMember]
        public Job[]? Jobs { get; set; }

        [DataMember]
        public Processor[]? Processors { get; set; }

        [DataMember]
        public WarehouseState[]? WarehouseStates { get; set; }

        [DataMember]
        public ResourceConfiguration[]? Resources { get; set; }

        /// <summary>
        /// Defaults to 1000; BreakCalculationWhenConsidered defaults to 5000. The names suggest a
        /// solve stops after that many valid or considered results, which the Stats counters report.
        /// </summary>
        [DataMember]
        public long BreakCalculationWhenConsideredValid { get; set; } = 1000;

        [DataMember]
        public long BreakCalculationWhenConsidered { get; set; } = 5000;

        /// <summary>
        /// Built with the parameterless constructor, so it holds the strategy-independent defaults;
        /// to apply Strategy, assign new PenalityConfiguration(plan) after setting Strategy.
        /// </summary>
        [DataMember]
        public PenalityConfiguration PenalityConfiguration { get; set; } = new PenalityConfiguration();

        /// <summary>
        /// Starts as an empty array, not null.
        /// </summary>
        [DataMember]
        public TranslationString[] TranslationStrings { get; set; } = Array.Empty<TranslationString>();
    }


    /// <summary>
    /// Stock Quantity, as a decimal, for the item identified by Id.
    /// </summary>
    [DataContract]
    public class WarehouseState
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public decimal Quantity { get; set; }
    }

    /// <summary>
    /// Amount of a resource by Id, as a double; ScheduleEffect starts at None and
    /// PreferredProcesors is a nullable array of ids.
    /// </summary>
    [DataContract]
    public class ResourceConfiguration
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public double Quantity { get; set; }

        [DataMember]
        public ResourceScheduleEffectType ScheduleEffect { get; set; } = ResourceScheduleEffectType.None;

        [DataMember]
        public long[]? PreferredProcesors { get; set; }
    }

    /// <summary>
    /// A job that can point to a parent through ParentId and to other jobs through SubJobs, and
    /// carries per-processor data in Processors; the debugger shows its ids, deadline, priority and
    /// quantity.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("ID:{Id};PID:{ParentId};DL:{DeadLine};P:{Priority};Q:{Quantity};")]
    public class Job
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public long ParentId { get; set; }

        [DataMember]
        public bool IgnoreStock { get; set; }

        [DataMember]
        public ProcessorInfo[]? Processors { get; set; }

        [DataMember]
        public SubJob[]? SubJobs { get; set; }

        [DataMember]
        public FeatureSet[]? Features { get; set; }

        [DataMember]
        public long DeadLine { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public int MaxProcessors { get; set; }

        [DataMember]
        public decimal Quantity { get; set; }

        [DataMember]
        public int Precision { get; set; }

        [DataMember]
        public long StartTime { get; set; }

        [DataMember]
        public bool SingleBlock { get; set; }

        [DataMember]
        public long RipeningTime { get; set; }
    }


    /// <summary>
    /// Reference to another job by JobId with a decimal UnitsToProcessSingleParent amount.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("JID:{JobId};Q:{UnitsToProcessSingleParent};")]
    public class SubJob
    {
        [DataMember]
        public long JobId { get; set; }

        [DataMember]
        public decimal UnitsToProcessSingleParent { get; set; }
    }

    /// <summary>
    /// Per-processor settings of a job, keyed by Id, with timing, OptimalQuantity, AllowedHours
    /// windows and necessary resources.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("P:{Priority};Q:{OptimalQuantity};T:{TimeToProduceSinglePiece};")]
    public class ProcessorInfo
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public float TimeToProduceSinglePiece { get; set; }

        [DataMember]
        public decimal OptimalQuantity { get; set; }

        [DataMember]
        public AllowedHours[]? AllowedHours { get; set; }

        [DataMember]
        public float ConstantProductionCycleTime { get; set; }

        [DataMember]
        public decimal ConstantProductionCycleMaxAmount { get; set; }

        /// <summary>
        /// Uses the same ResourceQuantity pair as Result.UsedResources.
        /// </summary>
        [DataMember]
        public ResourceQuantity[]? NecessaryResources { get; set; }
    }

    [DataContract]
    public class ResourceQuantity
    {
        [DataMember]
        public long ResourceId { get; set; }

        [DataMember]
        public double Quantity { get; set; }
    }

    /// <summary>
    /// A processor with its Availabilities, a stop rule made of StopType with StopValue and
    /// StopTime, and its own FeatureSets.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("ID:{Id};")]
    public class Processor
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public Availability[]? Availabilities { get; set; }

        [DataMember]
        public ProcessorStopType StopType { get; set; }

        [DataMember]
        public float StopValue { get; set; }

        [DataMember]
        public float StopTime { get; set; }

        [DataMember]
        public FeatureSet[]? Features { get; set; }
    }

    [DataContract]
    [DebuggerDisplay("{Start}-{End}")]
    public class AllowedHours
    {
        [DataMember]
        public long Start { get; set; }

        [DataMember]
        public long End { get; set; }
    }

    /// <summary>
    /// A long Start–End span like AllowedHours, plus optional StartFeatures.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("{Start}-{End}")]
    public class Availability
    {
        [DataMember]
        public long Start { get; set; }

        [DataMember]
        public long End { get; set; }

        [DataMember]
        public FeatureSet[]? StartFeatures { get; set; }
    }

    /// <summary>
    /// A feature kind with a ChangePenality, a CalculationType of Grouped or Totalized, and
    /// optional Transitions between values.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("ID:{Id};CP:{ChangePenality};CT:{CalculationType};")]
    public class Feature
    {
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public float ChangePenality { get; set; }

        [DataMember]
        public FeatureCalculationType CalculationType { get; set; }

        [DataMember]
        public FeatureTransition[]? Transitions { get; set; }
    }

    /// <summary>
    /// Cost data for moving a feature from CurrentValue to DestinationValue; ProcessorId defaults
    /// to -1 and PenalityMagnifier to 1, so a transition built without setting them carries those
    /// values.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("CV:{CurrentValue};DV:{DestinationValue};P:{ProcessorId};CP:{AdditionalChangePenality};M:{PenalityMagnifier}")]
    public class FeatureTransition
    {
        [DataMember]
        public long CurrentValue { get; set; }

        [DataMember]
        public long DestinationValue { get; set; }

        [DataMember]
        public long ProcessorId { get; set; } = -1;

        [DataMember]
        public float AdditionalChangePenality { get; set; }

        [DataMember]
        public float PenalityMagnifier { get; set; } = 1;
    }

    /// <summary>
    /// Gives a Feature a Value and a ChangeTime; Feature has no initializer, so a new FeatureSet
    /// holds null there until it is set.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("V:{Value};CT:{ChangeTime};")]
    public class FeatureSet
    {
        [DataMember]
        public Feature Feature { get; set; }

        [DataMember]
        public float ChangeTime { get; set; }

        [DataMember]
        public long Value { get; set; }
    }

    /// <summary>
    /// Penalty weights; the three Feature* weights start at 0, and the other five start at 1.25,
    /// 0.7, 0.1, 500000 and 400.
    /// </summary>
    [DataContract]
    public class PenalityConfiguration
    {
        [DataMember]
        public float FeatureZeroPenality { get; set; }

        [DataMember]
        public float FeatureZeroMagnitude { get; set; }

        [DataMember]
        public float FeatureChangeTimePenality { get; set; }

        [DataMember]
        public float LessThenOptimalAmountMagnifier { get; set; } = 1.25f;

        [DataMember]
        public float OverAllItemTimePenalityMagnifier { get; set; } = 0.7f;

        [DataMember]
        public float JobEndTimePenalityMagnifier { get; set; } = 0.1f;

        [DataMember]
        public float DeadLineOverdueMagnifier { get; set; } = 500000f;

        [DataMember]
        public float UsePreferredResourceWhenNoPreferencePenality { get; set; } = 400f;

        /// <summary>
        /// Leaves every property at its initializer default; Plan's own initializer uses this
        /// constructor.
        /// </summary>
        public PenalityConfiguration()
        {
        }

        /// <summary>
        /// Reads only plan.Strategy, so a null plan throws NullReferenceException; each case
        /// changes a few weights and leaves the rest at their defaults.
        /// </summary>
        public PenalityConfiguration(Plan plan)
        {
            // A Strategy outside the four named values matches no case and keeps every default.
            switch (plan.Strategy)
            {
                // Example: after this case OverAllItemTimePenalityMagnifier is 1.1 instead of 0.7
                // and JobEndTimePenalityMagnifier is 0.5 instead of 0.1, while the feature weights
                // stay 0.
                case PlanStrategy.MinimalTime:
                    OverAllItemTimePenalityMagnifier = 1.1f;
                    JobEndTimePenalityMagnifier = 0.5f;
                    break;

                // Only FeatureChangeTimePenality moves, from 0 to 15000; the time and amount
                // magnifiers keep 0.7, 0.1 and 1.25.
                case PlanStrategy.MinimalFeatureChange:
                    FeatureChangeTimePenality = 15000f;
                    break;

                case PlanStrategy.MinimalZeroFeatureChange:
                    // Weights zero-feature changes (150000, magnitude 250) and zeroes the time
                    // and amount magnifiers.
                    FeatureZeroPenality = 150000f;
                    FeatureZeroMagnitude = 250f;
                    LessThenOptimalAmountMagnifier = 0;
                    OverAllItemTimePenalityMagnifier = 0;
                    JobEndTimePenalityMagnifier = 0;
                    break;

                // Zeroes the amount, item-time and feature weights and sets
                // JobEndTimePenalityMagnifier to 0.6, leaving it, DeadLineOverdueMagnifier at
                // 500000 and UsePreferredResourceWhenNoPreferencePenality at 400 as the nonzero
                // weights.
                case PlanStrategy.AlignToPriority:
                    LessThenOptimalAmountMagnifier = 0;
                    OverAllItemTimePenalityMagnifier = 0;
                    JobEndTimePenalityMagnifier = 0.6f;
                    FeatureZeroPenality = 0;
                    FeatureZeroMagnitude = 0;
                    FeatureChangeTimePenality = 0;
                    break;
            }
        }
    }
}
