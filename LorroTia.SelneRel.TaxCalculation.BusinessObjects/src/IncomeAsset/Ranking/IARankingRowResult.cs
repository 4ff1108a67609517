using System;

using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking
{
    /// <summary>
    /// One municipality of an income and asset ranking: taxable values, marginal rates and the
    /// income, asset and total taxes per level ("Church" is the parish tax).
    /// </summary>
    [Serializable]
    public class IARankingRowResult : RankingRowResult
    {
        /// <summary>
        /// The attribute strings are the export keys and differ from the property names: Federation
        /// becomes federal and Church becomes parish. Renaming a property keeps its key.
        /// </summary>
        [ExportableValue("taxableIncomeFederal")]
        public decimal TaxableFederation { get; set; }

        /// <summary>
        /// The key says income although the property name does not.
        /// </summary>
        [ExportableValue("taxableIncomeCanton")]
        public decimal TaxableCanton { get; set; }

        /// <summary>
        /// Taxable assets have no federal or canton split, unlike taxable income.
        /// </summary>
        [ExportableValue("taxableAssets")]
        public decimal TaxableAssets { get; set; }

        /// <summary>
        /// Rates are plain decimals; fraction or percent is not fixed here.
        /// </summary>
        [ExportableValue("marginalTaxRateIncome")]
        public decimal MarginalTaxrateIncome { get; set; }

        [ExportableValue("marginalTaxRateAssets")]
        public decimal MarginalTaxrateAssets { get; set; }

        [ExportableValue("incomeTaxFederal")]
        public decimal TaxIncomeFederation { get; set; }

        [ExportableValue("incomeTaxCanton")]
        public decimal TaxIncomeCanton { get; set; }

        [ExportableValue("incomeTaxMunicipality")]
        public decimal TaxIncomeMunicipality { get; set; }

        [ExportableValue("incomeTaxParish")]
        public decimal TaxIncomeChurch { get; set; }

        [ExportableValue("incomeTaxCantonMunicipalityParish")]
        public decimal TaxIncomeCantonMunicipalityParish { get; set; }

        [ExportableValue("incomeTaxTotal")]
        public decimal TaxIncomeTotal { get; set; }

        /// <summary>
        /// The asset taxes have no federal entry, unlike the income taxes.
        /// </summary>
        [ExportableValue("assetTaxCanton")]
        public decimal TaxAssetsCanton { get; set; }

        [ExportableValue("assetTaxMunicipality")]
        public decimal TaxAssetsMunicipality { get; set; }

        [ExportableValue("assetTaxParish")]
        public decimal TaxAssetsChurch { get; set; }

        [ExportableValue("assetTaxCantonMunicipalityParish")]
        public decimal TaxAssetsCantonMunicipalityParish { get; set; }

        [ExportableValue("assetTaxTotal")]
        public decimal TaxAssetsTotal { get; set; }

        /// <summary>
        /// The per-level totals start here; their keys carry no income or asset prefix.
        /// </summary>
        [ExportableValue("federalTax")]
        public decimal TaxFederation { get; set; }

        [ExportableValue("cantonTax")]
        public decimal TaxCanton { get; set; }

        [ExportableValue("municipalityTax")]
        public decimal TaxMunicipality { get; set; }

        [ExportableValue("parishTax")]
        public decimal TaxChurch { get; set; }

        [ExportableValue("cantonMunicipalityParishTotalTaxes")]
        public decimal TaxCantonMunicipalityParish { get; set; }
    }
}
