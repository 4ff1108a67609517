using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Calculation result per domicile.
    /// </summary>
    [Serializable]
    public class IncomeDomicileResult
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public IncomeDomicileResult()
        {
            // Start with an empty collection so credit payment results can be added and enumerated
            // on a new domicile result without a null check. The public setter can still replace
            // it or set it to null. Unlike the child result objects (DetailResult,
            // TaxableValueResult, IncomeTaxesResult, AssetTaxesResult), which stay null until
            // assigned, this collection is never null on a new instance.
            this.CreditPaymentResults = new Collection<CreditPaymentResult>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the tariff canton.
        /// </summary>
        [ExportableValue("tariffCanton", ExportableEnumKey = "tariffCantonTypeCode")]
        public TariffType? TariffCanton { get; set; }

        /// <summary>
        /// Gets the domicile id.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int DomicileId { get; set; }

        /// <summary>
        /// Total of taxes (Tax due, plus address post)
        /// </summary>
        [ExportableValue("taxesTotal")]
        public decimal? TaxesTotal { get; set; }

        /// <summary>
        /// Total of taxes without Federal value.
        /// </summary>
        public decimal? TaxesTotalWithoutFederal { get; set; }

        /// <summary>
        /// Details for the calculation.
        /// </summary>
        [ExportableChildObject("incomeDetails")]
        public IncomeDetailResult DetailResult { get; set; }

        /// <summary>
        /// Taxable values
        /// </summary>
        [ExportableChildObject("taxableValues")]
        public IncomeTaxableValueResult TaxableValueResult { get; set; }

        /// <summary>
        /// The income taxes
        /// </summary>
        [ExportableChildObject("incomeTaxes")]
        public IncomeTaxesResult IncomeTaxesResult { get; set; }

        /// <summary>
        /// The asset taxes
        /// </summary>
        [ExportableChildObject("assetTaxes")]
        public AssetTaxesResult AssetTaxesResult { get; set; }

        /// <summary>
        /// Taxp period length, factor.
        /// </summary>
        [ExportableValue("taxPeriod")]
        public int PeriodLength { get; set; }

        /// <summary>
        /// Due taxes
        /// </summary>
        [ExportableValue("dueTaxes")]
        public decimal? DueTaxes { get; set; }

        /// <summary>
        /// Due taxes
        /// </summary>
        [ExportableValue("dueTaxesFederal")]
        public decimal? DueTaxesFederal { get; set; }

        /// <summary>
        /// Due taxes without Federal
        /// </summary>
        [ExportableValue("dueTaxesWithoutFederal")]
        public decimal? DueTaxesWithoutFederal { get; set; }

        /// <summary>
        /// The credits federation
        /// </summary>
        [ExportableValue("creditsFederation")]
        public decimal? CreditsFederation { get; set; }

        /// <summary>
        /// The credits canton
        /// </summary>
        [ExportableValue("creditsCanton")]
        public decimal? CreditsCanton { get; set; }

        /// <summary>
        /// The credits municipality
        /// </summary>
        [ExportableValue("creditsMunicipality")]
        public decimal? CreditsMunicipality { get; set; }

        /// <summary>
        /// The credits parish
        /// </summary>
        [ExportableValue("creditsParish")]
        public decimal? CreditsParish { get; set; }

        /// <summary>
        /// The credits canton municipality and parish
        /// </summary>
        [ExportableValue("creditsCantonMunicipalityParish")]
        public decimal? CreditsCantonMunicipalityParish { get; set; }

        /// <summary>
        /// The credits total assigned
        /// </summary>
        [ExportableValue("creditsTotalAssigned")]
        public decimal? CreditsTotalAssigned { get; set; }

        /// <summary>
        /// The credits not assigned
        /// </summary>
        [ExportableValue("creditsNotAssigned")]
        public decimal? CreditsNotAssigned { get; set; }

        /// <summary>
        /// The credits canton municipality and parish not assigned
        /// </summary>
        [ExportableValue("creditsCantonMunicipalityParishNotAssigned")]
        public decimal? CreditsCantonMunicipalityParishNotAssigned { get; set; }

        /// <summary>
        /// The total credits
        /// </summary>
        [ExportableValue("totalCredits")]
        public decimal? TotalCredits { get; set; }

        /// <summary>
        /// Gets or sets the credit payment results.
        /// </summary>
        public Collection<CreditPaymentResult> CreditPaymentResults { get; set; }
        #endregion
    }
}
