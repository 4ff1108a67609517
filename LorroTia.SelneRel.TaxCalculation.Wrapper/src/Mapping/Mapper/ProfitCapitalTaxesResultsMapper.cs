/*
 * Fills the wrapper's ProfitCapitalTaxesResult from the VelbeVik result for legal bodies. It
 * covers profit and capital taxes at the federal, canton, municipality and parish levels, plus
 * totals, marginal rates and minimal taxes. The mapping runs field by field with no computation,
 * and each value is read straight from one source property. Several target names differ from their
 * source names, so the pairing below decides which engine value ends up where, not the names.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    internal class ProfitCapitalTaxesResultsMapper : Mapper<ProfitCapitalTaxesResult, VelbeVik.TaxesLegalBodiesResults>
    {
        #region Fields

        /// <summary>
        /// Lazily created shared instance, and no per-call state is kept on it.
        /// </summary>
        private static ProfitCapitalTaxesResultsMapper instance;

        #endregion

        #region Constructors

        private ProfitCapitalTaxesResultsMapper()
        {
        }

        #endregion

        #region Properties

        public static ProfitCapitalTaxesResultsMapper Instance
        {
            // Builds the mapper on the first read and returns it afterwards, since the constructor
            // is private.
            get { return instance ?? (instance = new ProfitCapitalTaxesResultsMapper()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Engine-to-business direction, turning a finished legal-body result into the wrapper's
        /// result.
        /// </summary>
        protected override void Perform(VelbeVik.TaxesLegalBodiesResults source, ProfitCapitalTaxesResult target)
        {
            // Both arguments are checked first, so a missing object fails with an
            // ArgumentNullException that names it before any field is written to the target.
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.ProfitFederalTax = source.ProfitFederalTax;
            target.ProfitFederalTaxSpecialRate = source.ProfitFederalTaxSpecialRate;
            // The federal deduction amount comes from ProfitFederalParticipationDeduction, while
            // ParticipationDeductionFederationRate below is read from the source's
            // ParticipationDeductionFederation.
            target.ParticipationDeductionFederation = source.ProfitFederalParticipationDeduction;
            target.ProfitFederalRate = source.ProfitFederalRate;
            target.ProfitFederalEffectiveRate = source.ProfitFederalEffectiveRate;
            target.ParticipationDeductionFederationRate = source.ParticipationDeductionFederation;

            target.ProfitCantonTax = source.ProfitCantonTax;
            target.ProfitCantonTaxSpecialRate = source.ProfitCantonTaxSpecialRate;
            target.ProfitUnitaryTax = source.ProfitUnitaryTax;
            target.ProfitUnitaryTaxRate = source.ProfitUnitaryTaxRate;
            // The canton participation deduction amount is read from the source's
            // ProfitUnitaryParticipationDeduction, and the canton rate comes from
            // ParticipationDeductionCanton.
            target.ParticipationDeductionCanton = source.ProfitUnitaryParticipationDeduction;
            target.ParticipationDeductionCantonRate = source.ParticipationDeductionCanton;
            target.ProfitCantonRate = source.ProfitCantonRate;
            target.ProfitCantonEffectiveRate = source.ProfitCantonEffectiveRate;
            // Both ProfitCantonCoefficientText and CantonCoefficient receive the source's
            // CantonCoefficientText, so the two hold the same value after mapping.
            target.ProfitCantonCoefficientText = source.CantonCoefficientText;
            target.CantonCoefficient = source.CantonCoefficientText;

            target.ProfitMunicipalityTax = source.ProfitMunicipalityTax;
            target.ProfitMunicipalityTaxSpecialRate = source.ProfitMunicipalityTaxSpecialRate;
            // As with the canton, MunicipalityCoefficientText feeds both
            // ProfitMunicipalityCoefficientText and MunicipalityCoefficient.
            target.ProfitMunicipalityCoefficientText = source.MunicipalityCoefficientText;
            target.ProfitMunicipalityRate = source.ProfitMunicipalityRate;
            target.ProfitMunicipalityEffectiveRate = source.ProfitMunicipalityEffectiveRate;
            target.MunicipalityCoefficient = source.MunicipalityCoefficientText;

            target.ProfitParishTax = source.ProfitParishTax;
            target.ProfitParishTaxSpecialRate = source.ProfitParishTaxSpecialRate;
            // The parish follows the same pattern, with ParishCoefficientText written to both
            // ProfitParishCoefficientText and ParishCoefficient.
            target.ProfitParishCoefficientText = source.ParishCoefficientText;
            target.ProfitParishRate = source.ProfitParishRate;
            target.ProfitParishEffectiveRate = source.ProfitParishEffectiveRate;
            target.ParishCoefficient = source.ParishCoefficientText;

            // Capital taxes keep the gross tax, the imputation amount and the net tax as separate
            // source values, and none is derived from the others here.
            target.CapitalCantonTax = source.CapitalCantonTax;
            target.CapitalCantonGrossTax = source.CapitalCantonGrossTax;
            target.CapitalCantonImputationAmount = source.CapitalCantonImputationAmount;
            target.CapitalCantonRate = source.CapitalCantonRate;
            target.CapitalCantonEffectiveRate = source.CapitalCantonEffectiveRate;
            target.CapitalUnitaryTax = source.CapitalUnitaryTax;
            target.CapitalUnitaryTaxRate = source.CapitalUnitaryTaxRate;
            target.CapitalUnitaryParticipationDeduction = source.CapitalUnitaryParticipationDeduction;
            target.CapitalCantonCoefficient = source.CapitalCantonCoefficient;
            target.ImputationCapitalTax = source.ImputationCapitalTax;
            // The flag and the rate for the capital participation deduction are copied
            // independently, so the target gets whatever rate the source holds regardless of the
            // flag.
            target.HasParticipationDeductionCapital = source.HasParticipationDeductionCapital;
            target.ParticipationDeductionCapitalRate = source.ParticipationDeductionCapital;

            target.CapitalMunicipalityTax = source.CapitalMunicipalityTax;
            target.CapitalMunicipalityGrossTax = source.CapitalMunicipalityGrossTax;
            target.CapitalMunicipalityImputationAmount = source.CapitalMunicipalityImputationAmount;
            target.CapitalMunicipalityCoefficient = source.CapitalMunicipalityCoefficient;
            target.CapitalMunicipalityRate = source.CapitalMunicipalityRate;
            target.CapitalMunicipalityEffectiveRate = source.CapitalMunicipalityEffectiveRate;

            target.CapitalParishTax = source.CapitalParishTax;
            target.CapitalParishGrossTax = source.CapitalParishGrossTax;
            target.CapitalParishImputationAmount = source.CapitalParishImputationAmount;
            target.CapitalParishCoefficient = source.CapitalParishCoefficient;
            target.CapitalParishRate = source.CapitalParishRate;
            target.CapitalParishEffectiveRate = source.CapitalParishEffectiveRate;

            // Totals, marginal rates and tax differences are copied as the engine supplied them,
            // rather than summed from the per-level taxes above.
            target.ProfitCantonMunicipalityTotalTax = source.ProfitCantonMunicipalityTotalTax;
            target.ProfitTotalTaxes = source.ProfitTotalTaxes;
            target.ProfitMarginalTaxRate = source.ProfitMarginalTaxRate;
            target.ProfitTaxDifference = source.ProfitTaxDifference;
            target.CapitalTotalTaxes = source.CapitalTotalTaxes;
            target.CapitalMarginalTaxRate = source.CapitalMarginalTaxRate;
            target.CapitalTaxDifference = source.CapitalTaxDifference;
            // The three minimal-tax values are copied as separate properties alongside TotalTaxes.
            target.MinimalTaxRealEstate = source.MinimalTaxRealEstate;
            target.MinimalTaxGrossIncome = source.MinimalTaxGrossIncome;
            target.MinimalTaxNet = source.MinimalTaxNet;
            target.TotalTaxes = source.TotalTaxes;

            // The combined canton, municipality and parish rates come last, and since each
            // assignment is independent their order has no effect.
            target.ProfitCantonMunicipalityParishRate = source.ProfitCantonMunicipalityParishRate;
            target.ProfitCantonMunicipalityParishEffectiveRate = source.ProfitCantonMunicipalityParishEffectiveRate;
            target.CapitalCantonMunicipalityParishRate = source.CapitalCantonMunicipalityParishRate;
            target.CapitalCantonMunicipalityParishEffectiveRate = source.CapitalCantonMunicipalityParishEffectiveRate;
        }

        protected override void Perform(ProfitCapitalTaxesResult source, VelbeVik.TaxesLegalBodiesResults target)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            throw new NotImplementedException(" public override TaxesIncomeResults Map(ProfitCapitalAfterTaxesResult item) ");
        }

        #endregion
    }
}
