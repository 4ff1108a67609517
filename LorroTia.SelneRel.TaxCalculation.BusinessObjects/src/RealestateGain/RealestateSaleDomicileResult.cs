/*
 * A serializable per-domicile result of a real estate sale. It holds three child results: taxable
 * value, gain taxes and transfer taxes. It also holds the combined totals for the domicile, split
 * into seller and buyer.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleDomicileResult
    {
        [ExportableValuePrimaryKey()]
        public int DomicileId { get; set; }
        /// <summary>
        /// Not initialized here, so each of these child objects stays null until the calculation
        /// assigns it.
        /// </summary>
        [ExportableChildObject("taxableValue")]
        public RealestateSaleTaxableValueResult TaxableValueResult { get; set; }
        [ExportableChildObject("taxesGain")]
        public RealestateSaleGainTaxesResult TaxesGain { get; set; }
        [ExportableChildObject("taxesTransfer")]
        public RealestateSaleTransferTaxesResult TaxesTransfer { get; set; }
        /// <summary>
        /// Flags whether the gain is treated dualistically for this domicile. It is exported as a
        /// boolean value.
        /// </summary>
        [ExportableValue("isRealEstateGainDualistic")]
        public bool IsRealEstateGainDualistic { get; set; }
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }
        [ExportableValue("totalTaxSeller")]
        public decimal TotalTaxSeller { get; set; }
        [ExportableValue("totalTaxBuyer")]
        public decimal TotalTaxBuyer { get; set; }
    }
}
