namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar
{
    using System;
    using System.Collections.ObjectModel;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    /// <summary>
    /// Stores results of third pillar details.
    /// </summary>
    [Serializable]
    public class ThirdPillarDetailResult : IBusinessResultObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThirdPillarDetailResult"/> class.
        /// </summary>
        public ThirdPillarDetailResult()
        {
            // Both collections start out empty, so an export of a result with no accounts or
            // policies writes empty lists instead of failing on null.
            this.ThirdPillarAccountResults = new Collection<ThirdPillarAccountResult>();
            this.ThirdPillarPolicyResults = new Collection<ThirdPillarPolicyResult>();
        }

        /// <summary>
        /// Gets the third pillar account results.
        /// </summary>
        [ExportableChildList("thirdPillarAccounts", "thirdPillarAccount")]
        public Collection<ThirdPillarAccountResult> ThirdPillarAccountResults { get; set; }

        /// <summary>
        /// Gets the third pillar policy results.
        /// </summary>
        [ExportableChildList("thirdPillarPolicies", "thirdPillarPolicy")]
        public Collection<ThirdPillarPolicyResult> ThirdPillarPolicyResults { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}
