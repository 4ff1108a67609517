namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

    /// <summary>
    ///  The details of a lob plan defintion
    /// </summary>
    [Serializable]
    public class LobPlanDefinitionResult : IBusinessResultObject
    {
        /// <summary>
        /// default con
        /// </summary>
        public LobPlanDefinitionResult() : base()
        {
            // An ObservableCollection is stored in a property declared as Collection. This works
            // because ObservableCollection derives from Collection, so callers still see an empty
            // list ready for adding.
            SavingContributionResults = new ObservableCollection<SavingContributionResult>();
        }

        /// <summary>
        /// Primary key of the plan definition. A plan definition belongs to exactly one
        /// LobPlanResult through its PlanDefinitionResult property.
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the LH value
        /// </summary>
        [ExportableValue("CoordinationDeduction")]
        public decimal CoordinationDeduction { get; set; }

        /// <summary>
        /// Null means no age-related salary definition was given for this plan. The value is
        /// exported only when it is present.
        /// </summary>
        [ExportableValue("salaryDefinitionAge")]
        public decimal? SalaryDefinitionAge { get; set; }

        /// <summary>
        /// Null means no risk-related salary definition was given. This is kept separate from the
        /// age value because risk benefits and retirement savings can use different salary bases.
        /// </summary>
        [ExportableValue("salaryDefinitionRisk")]
        public decimal? SalaryDefinitionRisk { get; set; }

        /// <summary>
        /// Interest rate mandatory
        /// </summary>
        [ExportableValue("interestRateMandatory")]
        public decimal? InterestRateMandatory { get; set; }

        /// <summary>
        /// Saving Contribution Results
        /// </summary>
        [ExportableChildList("savingContributions", "savingContribution")]
        public Collection<SavingContributionResult> SavingContributionResults { get; set; }

        /// <summary>
        /// Interest Rate supplementary
        /// </summary>
        [ExportableValue("interestRateSupplementary")]
        public decimal? InterestRateSupplementary { get; set; }

        /// <summary>
        /// Conversion Rate Supplementary
        /// </summary>
        [ExportableValue("conversionRateSupplementary")]
        public decimal? ConversionRateSupplementary { get; set; }


        /// <summary>
        /// Conversion Rate Mandatory
        /// </summary>
        [ExportableValue("conversionRateMandatory")]
        public decimal ConversionRateMandatory { get; set; }

        /// <summary>
        /// Disability Pension Rate Illness
        /// </summary>
        [ExportableValue("disabilityPensionRateIllness")]
        public decimal? DisabilityPensionRateIllness { get; set; }

        /// <summary>
        /// Disability Children Pension Rate Illness
        /// </summary>
        [ExportableValue("disabilityChildrenPensionRateIllness")]
        public decimal? DisabilityChildrenPensionRateIllness { get; set; }

        /// <summary>
        /// Survivors Pension Rate Illness
        /// </summary>
        [ExportableValue("survivorsPensionRateIllness")]
        public decimal? SurvivorsPensionRateIllness { get; set; }

        /// <summary>
        /// Orphans Pension Rate  Illness
        /// </summary>
        [ExportableValue("orphansPensionRateIllness")]
        public decimal? OrphansPensionRateIllness { get; set; }

        /// <summary>
        /// Death Capital Rate  lllness
        /// </summary>
        [ExportableValue("deathCapitalRateIllness")]
        public decimal? DeathCapitalRateIllness { get; set; }
    }
}
