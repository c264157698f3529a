/*
 * Checks that the PenalityConfiguration constructor picks its eight weights from the plan's
 * Strategy, with one row per strategy plus one row for a value that no enum member has.
 */
using Think.ProblemSolver.Client.Data;
using Xunit;

namespace Think.ProblemSolver.Client.Tests
{
    public class PenalityConfigurationTests
    {
        /// <summary>
        /// Expected weights in the order FeatureZeroPenality, FeatureZeroMagnitude,
        /// FeatureChangeTimePenality, LessThenOptimalAmountMagnifier,
        /// OverAllItemTimePenalityMagnifier, JobEndTimePenalityMagnifier, DeadLineOverdueMagnifier,
        /// UsePreferredResourceWhenNoPreferencePenality.
        /// </summary>
        [Theory]
        [InlineData(PlanStrategy.MinimalTime, 0f, 0f, 0f, 1.25f, 1.1f, 0.5f, 500000f, 400f)]
        [InlineData(PlanStrategy.MinimalFeatureChange, 0f, 0f, 15000f, 1.25f, 0.7f, 0.1f, 500000f, 400f)]
        [InlineData(PlanStrategy.MinimalZeroFeatureChange, 150000f, 250f, 0f, 0f, 0f, 0f, 500000f, 400f)]
        [InlineData(PlanStrategy.AlignToPriority, 0f, 0f, 0f, 0f, 0f, 0.6f, 500000f, 400f)]
        [InlineData((PlanStrategy)99, 0f, 0f, 0f, 1.25f, 0.7f, 0.1f, 500000f, 400f)]
        public void StrategyPicksItsWeights(PlanStrategy strategy, params float[] expected)
        {
            // The plan holds only the strategy, so the weights here come from Strategy alone; the
            // row for 99 matches the MinimalFeatureChange row except that
            // FeatureChangeTimePenality is 0.
            var weights = new PenalityConfiguration(new Plan { Strategy = strategy });

            // The values are compared element by element in the order listed above and need exact
            // float equality; in every row DeadLineOverdueMagnifier is 500000 and
            // UsePreferredResourceWhenNoPreferencePenality is 400.
            Assert.Equal(expected, new[]
            {
                weights.FeatureZeroPenality,
                weights.FeatureZeroMagnitude,
                weights.FeatureChangeTimePenality,
                weights.LessThenOptimalAmountMagnifier,
                weights.OverAllItemTimePenalityMagnifier,
                weights.JobEndTimePenalityMagnifier,
                weights.DeadLineOverdueMagnifier,
                weights.UsePreferredResourceWhenNoPreferencePenality,
            });
        }
    }
}
