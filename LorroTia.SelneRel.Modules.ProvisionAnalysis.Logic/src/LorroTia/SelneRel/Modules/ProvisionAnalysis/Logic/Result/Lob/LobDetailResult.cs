namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

    /// <summary>
    /// The details for Lob
    /// </summary>
    [Serializable]
    public class LobDetailResult : IBusinessResultObject
    {
        /// <summary>
        /// The constructor creates every child list empty, so a new result can be filled with Add
        /// and exported without null checks. Setting a list property to null later would undo this.
        /// </summary>
        public LobDetailResult() : base()
        {
            // The plan list starts empty rather than null. A client with no occupational pension
            // plan still exports a "lobPlans" element with no entries.
            LobPlanResults = new Collection<LobPlanResult>();
            // Vested benefit accounts and vested benefit policies are kept in separate lists and
            // exported under separate element names, so each kind can be empty on its own.
            LobVestedBenefitAccountResults = new Collection<VestedBenefitsAccountResult>();
            LobVestedBenefitPolicyResults = new Collection<VestedBenefitsPolicyResult>();
            // The export names of this list start with an upper-case letter, unlike the other
            // lists here. Renaming them changes the exported document and breaks readers that
            // expect the current names.
            BridgingPensionResults = new Collection<BridgingPensionResult>();
        }

        /// <summary>
        /// Primary key of the detail record. All plan, vested benefit and bridging pension results
        /// hang below it as child lists.
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int Id { get; set; }

        /// <summary>
        /// Based on the result of vested benefits
        /// </summary>
        [ExportableChildList("lobPlans", "lobPlan")]
        public Collection<LobPlanResult> LobPlanResults { get; set; }

        /// <summary>
        /// The vested benefit results
        /// </summary>
        [ExportableChildList("vestedBenefitsAccounts", "vestedBenefitsAccount")]
        public Collection<VestedBenefitsAccountResult> LobVestedBenefitAccountResults { get; set; }

        /// <summary>
        /// The vested benefit policy results
        /// </summary>
        [ExportableChildList("vestedBenefitsPolicies", "vestedBenefitsPolicy")]
        public Collection<VestedBenefitsPolicyResult> LobVestedBenefitPolicyResults { get; set; }

        /// <summary>
        /// The bridging pension 
        /// </summary>
        [ExportableChildList("BridgingPensions", "BridgingPension")]
        public Collection<BridgingPensionResult> BridgingPensionResults { get; set; }

        /// <summary>
        /// The theoretical investment capital
        /// </summary>
        [ExportableValue("theorectialInvestmentCapital")]
        public decimal? TheorectialInvestmentCapital { get; set; }

        /// <summary>
        /// Total investment potential
        /// </summary>
        [ExportableValue("totalInvestmentPotential")]
        public decimal? TotalInvestmentPotential { get; set; }

        /// <summary>
        /// Total investments from divorce
        /// </summary>
        [ExportableValue("totalInvestmentsFromDivorce")]
        public decimal? TotalInvestmentsFromDivorce { get; set; }

        /// <summary>
        /// The sume of all planned investments
        /// </summary>
        [ExportableValue("totalPlanedInvestments")]
        public decimal? TotalPlanedInvestments { get; set; }

        /// <summary>
        /// The total of all vested benefits
        /// </summary>
        [ExportableValue("vestedBenefits")]
        public decimal? VestedBenefits { get; set; }

        /// <summary>
        /// Existing Capital Third Pillar
        /// </summary>
        [ExportableValue("existingCapitalThirdPillar")]
        public decimal? ExistingCapitalThirdPillar { get; set; }

        /// <summary>
        /// Max Capital from small 3A
        /// </summary>
        [ExportableValue("maxCapitalFromSmall3A")]
        public decimal? MaxCapitalFromSmall3A { get; set; }

        /// <summary>
        /// Relevant Surplus Capital
        /// </summary>
        [ExportableValue("relevantSurplusCapital3A")]
        public decimal? RelevantSurplusCapital3A { get; set; }
    }
}
