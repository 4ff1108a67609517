/*
 * Turns one VelbeVik TaxesProvidenceCapitalListResults row into a
 * ProvidenceCapitalRankingRowResult for a providence capital ranking. Perform rejects null
 * arguments, resolves the canton through CantonMapper, and copies the identity and difference
 * fields. It then copies each tax figure, the rate-defining value and the net capital from the
 * nested TaxesResults. Nothing is summed here; every amount is taken as delivered. The mapper is a
 * lazily created singleton.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives

    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;

    #endregion

    internal class TaxesProvidenceCapitalResultsMapper : Mapper<ProvidenceCapitalRankingRowResult, VelbeVik.Interface.TaxesProvidenceCapitalListResults>
    {
        private static TaxesProvidenceCapitalResultsMapper _instance;

        private TaxesProvidenceCapitalResultsMapper()
        {
        }

        public static TaxesProvidenceCapitalResultsMapper Instance
        {
            // Creates the mapper on first read and returns it afterwards.
            get { return _instance ?? (_instance = new TaxesProvidenceCapitalResultsMapper()); }
        }

        protected override void Perform(ProvidenceCapitalRankingRowResult source, VelbeVik.Interface.TaxesProvidenceCapitalListResults target)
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

        protected override void Perform(VelbeVik.Interface.TaxesProvidenceCapitalListResults source, ProvidenceCapitalRankingRowResult target)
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
            target.IsCapital = source.IsCapital;
            target.Bfs = source.FsoNumber;
            target.Difference = source.DiffTaxes;
            // TaxesResults is read without a null check, so the row must carry it. Target and
            // source names differ: TaxCantonMunicipality receives MunicipalityTax and
            // TaxCantonParish receives the parish total, and the Leading and Second parts come
            // from ParishTax and ParishTaxSpouse.
            target.TotalTax = source.TaxesResults.TaxTotal;
            target.TaxCanton = source.TaxesResults.CantonTax;
            target.TaxCantonMunicipality = source.TaxesResults.MunicipalityTax;
            target.TaxCantonParish = source.TaxesResults.ParishTaxTotal;
            target.TaxCantonParishLeading = source.TaxesResults.ParishTax;
            target.TaxCantonParishSecond = source.TaxesResults.ParishTaxSpouse;
            target.TaxTotalCantonMunicipalityParish = source.TaxesResults.CantonMunicipalityParishTaxTotal;
            target.TaxFederation = source.TaxesResults.FederalTax;
            target.RateDefiningValueCanton = source.TaxesResults.CantonRatedefCapital;
            target.NetCapital = source.TaxesResults.NetCapital;
            // Taken from the row itself, not from TaxesResults.
            target.IsGenderAndAgeRelevant = source.IsGenderAndAgeRelevant;
        }
    }
}
