/*
 * Turns one VelbeVik TaxesLegalBodiesListResults row into a PCRankingRowResult for a profit and
 * capital ranking. Perform rejects null arguments, resolves the canton short name through
 * CantonMapper, and copies the identity fields and each profit and capital tax from the nested
 * TaxesResults. Finally it derives per-level totals by adding the capital and profit tax of the
 * canton, the parish and the municipality. The mapper is created lazily and reused.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives

    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using TaxCalculation.BusinessObjects.ProfitCapital.Ranking;

    #endregion

    internal class TaxesProfitCapitalResultsMapper : Mapper<PCRankingRowResult, VelbeVik.Interface.TaxesLegalBodiesListResults>
    {
        private static TaxesProfitCapitalResultsMapper _instance;

        private TaxesProfitCapitalResultsMapper()
        {
        }

        public static TaxesProfitCapitalResultsMapper Instance
        {
            // Lazily creates the shared mapper; later reads return the same object.
            get { return _instance ?? (_instance = new TaxesProfitCapitalResultsMapper()); }
        }

        protected override void Perform(PCRankingRowResult source, VelbeVik.Interface.TaxesLegalBodiesListResults target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            throw new NotImplementedException(@" public override Progression Map(BusinessObjects.IncomeAsset.Progression item) ");
        }

        protected override void Perform(VelbeVik.Interface.TaxesLegalBodiesListResults source, PCRankingRowResult target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            target.CantonType = CantonMapper.Instance.Map(source.ShortnameCanton);
            target.Municipality = source.NameMunicipality;
            target.Difference = source.DiffTaxes;
            target.IsCapital = source.IsCapital;
            target.Bfs = source.FsoNumber;
            // TaxesResults is dereferenced for every remaining field, so it must be non-null or
            // the mapping throws a NullReferenceException. TotalTax comes straight from the row
            // rather than being summed here.
            target.TotalTax = source.TaxesResults.TotalTaxes;
            target.ProfitFederalTax = source.TaxesResults.ProfitFederalTax;
            target.ProfitCantonMunicipalityTotalTax = source.TaxesResults.ProfitCantonMunicipalityTotalTax;
            target.ProfitCantonTax = source.TaxesResults.ProfitCantonTax;
            target.ProfitMunicipalityTax = source.TaxesResults.ProfitMunicipalityTax;
            target.ProfitUnitaryTax = source.TaxesResults.ProfitUnitaryTax;
            target.ProfitParishTax = source.TaxesResults.ProfitParishTax;
            target.CapitalTotalTaxes = source.TaxesResults.CapitalTotalTaxes;
            target.CapitalMunicipalityTax = source.TaxesResults.CapitalMunicipalityTax;
            target.CapitalParishTax = source.TaxesResults.CapitalParishTax;
            target.CapitalUnitaryTax = source.TaxesResults.CapitalUnitaryTax;
            target.CapitalCantonTax = source.TaxesResults.CapitalCantonTax;

            // Per-level totals combine both tax kinds: capital canton tax 300 plus profit canton
            // tax 2,700 gives a TotalTaxCanton of 3,000.
            target.TotalTaxCanton = source.TaxesResults.CapitalCantonTax + source.TaxesResults.ProfitCantonTax;
            target.TotalTaxParish = source.TaxesResults.CapitalParishTax + source.TaxesResults.ProfitParishTax;
            target.TotalTaxMunicipality = source.TaxesResults.CapitalMunicipalityTax + source.TaxesResults.ProfitMunicipalityTax;
        }
    }
}
