using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Provision;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a dossier.
    /// </summary>
    [System.Serializable]
    public class Dossier : IBusinessObject
    {
        /// <summary>
        /// Constructor setting initial attributes and child collections.
        /// </summary>
        public Dossier()
        {
            // Every variant and calculator collection starts empty, not null, so callers can add
            // or enumerate right after construction without null checks. The summaries speak of
            // three variants per kind, but nothing in this class creates three items or limits the
            // count. The setters are public, so any collection can still be replaced or set to
            // null later.
            this.IncomeVariants = new Collection<IncomeVariant>();
            this.ProvisionVariants = new Collection<ProvisionVariant>();
            this.ProvidencecapitalVariants = new Collection<ProvidenceCapitalVariant>();
            this.Providence3aRoiVariants = new Collection<Providence3ARoiVariant>();
            this.RealestateSaleVariants = new Collection<RealestateSaleVariant>();
            this.InheritanceGiftVariants = new Collection<InheritanceGiftVariant>();
            this.ExcelScenarios = new Collection<ExcelScenario>();
            // ProfitCapitalVariants is created here although its property is declared after
            // ExcelScenarios. The order of these assignments has no effect, because each one only
            // sets its own property.
            this.ProfitCapitalVariants = new Collection<ProfitCapitalVariant>();
            this.LobCalculators = new Collection<LobCalculator>();
            this.OasiSelfEmployedCalculators = new Collection<OasiSelfEmployed>();
            // OasiBenefitCalculator and LifeAnnuityWithdrawalPlanCalculator are single objects and
            // are not created here. They stay null until assigned, so code that reads them must
            // handle null, unlike the collections above.
            this.OasiNonGainfulCalculators = new Collection<OasiNonGainful>();
        }

        /// <summary>
        /// Unique identification number of the dossier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of the dossier.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("name")]
        public string Name { get; set; }

        /// <summary>
        /// Three income variants to calculate income tax with additional parameters.
        /// </summary>
        public Collection<IncomeVariant> IncomeVariants { get; set; }

        /// <summary>
        /// Three provision variants to calculate provision tax with additional parameters.
        /// </summary>
        public Collection<ProvisionVariant> ProvisionVariants { get; set; }

        /// <summary>
        /// Three providence capital variants to calculate provicence capital tax with additional parameters.
        /// </summary>
        public Collection<ProvidenceCapitalVariant> ProvidencecapitalVariants { get; set; }

        /// <summary>
        /// Three providence 3a capital variants to calculate provicence 3a capital tax with additional parameters.
        /// </summary>
        public Collection<Providence3ARoiVariant> Providence3aRoiVariants { get; set; }

        /// <summary>
        /// Three realestate sale variants to calculate realestate sale tax with additional parameters.
        /// </summary>
        public Collection<RealestateSaleVariant> RealestateSaleVariants { get; set; }

        /// <summary>
        /// Three inheritance and gifts variants to calculate inheritance and gift tax with additional parameters.
        /// </summary>
        public Collection<InheritanceGiftVariant> InheritanceGiftVariants { get; set; }

        /// <summary>
        /// Three profit capital variants to calculate real estate tax with additional parameters.
        /// </summary>
        public Collection<ProfitCapitalVariant> ProfitCapitalVariants { get; set; }

        /// <summary>
        /// Excel scenarios.
        /// </summary>
        public Collection<ExcelScenario> ExcelScenarios { get; set; }

        /// <summary>
        /// Lob calculators.
        /// </summary>
        public Collection<LobCalculator> LobCalculators { get; set; }

        /// <summary>
        /// Oasi benefit calculator.
        /// </summary>
        public OasiBenefitCalculator OasiBenefitCalculator { get; set; }

        /// <summary>
        /// Oasi non gainful calculators.
        /// </summary>
        public Collection<OasiNonGainful> OasiNonGainfulCalculators { get; set; }

        /// <summary>
        /// Oasi self employed calculators.
        /// </summary>
        public Collection<OasiSelfEmployed> OasiSelfEmployedCalculators { get; set; }

        /// <summary>
        /// Life annuity withdrawal plan calculator.
        /// </summary>
        public LifeAnnuityWithdrawalPlanCalculator LifeAnnuityWithdrawalPlanCalculator { get; set; }
    }
}
