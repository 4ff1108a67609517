/*
 * Turns one VelbeVik TaxesIncomeAssetsResults row into an IARankingRowResult for an income and
 * asset ranking. Perform rejects null arguments, maps the canton short name through CantonMapper
 * and copies the municipality identity fields. It then copies or sums tax figures from the row's
 * TaxesIncome and TaxesAssets parts. Most amounts are copied directly; the taxable bases and the
 * combined canton, municipality and parish tax are formed here by addition. The mapper is a lazily
 * created singleton.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    #region Using Directives

    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;

    #endregion

    internal class TaxesIncomeAssetsResultsMapper : Mapper<IARankingRowResult, VelbeVik.Interface.TaxesIncomeAssetsResults>
    {
        private static TaxesIncomeAssetsResultsMapper _instance;

        private TaxesIncomeAssetsResultsMapper()
        {
        }

        public static TaxesIncomeAssetsResultsMapper Instance
        {
            get { return _instance ?? (_instance = new TaxesIncomeAssetsResultsMapper()); }
        }

        protected override void Perform(IARankingRowResult source, VelbeVik.Interface.TaxesIncomeAssetsResults target)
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

        protected override void Perform(VelbeVik.Interface.TaxesIncomeAssetsResults source, IARankingRowResult target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // The canton arrives as its short name and is resolved to the canton type by
            // CantonMapper.
            target.CantonType = CantonMapper.Instance.Map(source.ShortnameCanton);
            target.Municipality = source.NameMunicipality;
            target.IsCapital = source.IsCapital;
            target.Bfs = source.FsoNumber;
            // Taxable base is the regular plus the privileged part: 80,000 regular and 5,000
            // privileged give 85,000. TaxesIncome and TaxesAssets are read without null checks, so
            // a row missing either part throws a NullReferenceException.
            target.TaxableFederation = source.TaxesIncome.FederalTaxableRegular + source.TaxesIncome.FederalTaxablePrivileged;
            target.TaxableCanton = source.TaxesIncome.CantonTaxableRegular + source.TaxesIncome.CantonTaxablePrivileged;
            target.TaxableAssets = source.TaxesAssets.CantonTaxableRegular + source.TaxesAssets.CantonTaxablePrivileged;

            target.MarginalTaxrateAssets = source.TaxesAssets.MarginalTaxRate;
            target.MarginalTaxrateIncome = source.TaxesIncome.MarginalTaxRate;

            target.TaxAssetsCanton = source.TaxesAssets.CantonTax;
            target.TaxAssetsChurch = source.TaxesAssets.ParishTaxTotal;
            target.TaxAssetsMunicipality = source.TaxesAssets.MunicipalityTax;
            target.TaxAssetsCantonMunicipalityParish = source.TaxesAssets.CantonMunicipalityParishTaxTotal;
            target.TaxAssetsTotal = source.TaxesAssets.TaxTotal;

            target.TaxIncomeFederation = source.TaxesIncome.FederalTax;
            target.TaxIncomeCanton = source.TaxesIncome.CantonTax;
            target.TaxIncomeChurch = source.TaxesIncome.ParishTaxTotal;
            target.TaxIncomeMunicipality = source.TaxesIncome.MunicipalityTax;
            target.TaxIncomeCantonMunicipalityParish = source.TaxesIncome.CantonMunicipalityParishTaxTotal;
            target.TaxIncomeTotal = source.TaxesIncome.TaxTotal;

            // These totals come from the row itself rather than from adding up the income and
            // asset parts.
            target.TaxFederation = source.TotalTaxesFederal;
            target.TaxCanton = source.TotalTaxesCanton;
            target.TaxMunicipality = source.TotalTaxesMunicipality;
            target.TaxChurch = source.TotalTaxesParish;
            // The combined canton, municipality and parish tax is built from its two parts: 1,200
            // on assets plus 9,800 on income gives 11,000.
            target.TaxCantonMunicipalityParish = source.TaxesAssets.CantonMunicipalityParishTaxTotal + source.TaxesIncome.CantonMunicipalityParishTaxTotal;
            target.TotalTax = source.TotalTaxes;
            target.Difference = source.DiffTaxes;
        }
    }
}
