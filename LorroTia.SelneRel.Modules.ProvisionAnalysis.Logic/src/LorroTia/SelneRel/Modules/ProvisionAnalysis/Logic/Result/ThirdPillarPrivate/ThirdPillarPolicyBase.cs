// Written from its one reader, the optimal-contribution lines of the provision report
// (006 ProvisionAnalysisBasicDataBlock.OptimalContributionEstimation.cs): the policy data a third pillar policy result is based on.
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillarPrivate
{
    using System;

    /// <summary>
    /// The policy data a third pillar policy result is based on.
    /// </summary>
    [Serializable]
    public class ThirdPillarPolicyBase
    {
        /// <summary>
        /// Gets or sets the date the policy took effect.
        /// </summary>
        public DateTime? EffectiveDate { get; set; }
    }
}
