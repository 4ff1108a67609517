/*
 * A serializable taxable-value result for one real estate sale. It runs from the acquisition
 * figures and a list of indexed investments to the sale total, and then through the net gain to
 * the remaining taxable gain and the rate-defining gain. Each investment's own indexing is held in
 * a RealestateInvestmentResult item of InvestementResults.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleTaxableValueResult
    {
        /// <summary>
        /// Creates an empty investment list, so the list is not null on a new instance. The public
        /// setter can still replace it.
        /// </summary>
        public RealestateSaleTaxableValueResult()
        {
            InvestementResults = new Collection<RealestateInvestmentResult>();
        }

        [ExportableValuePrimaryKey()]
        public int RealestateSaleTaxableValueId { get; set; }
        /// <summary>
        /// AcquisitionTotal, AcquisitionPrice and the indexed price and index are separate fields.
        /// None is computed from another here; the calculation sets each one.
        /// </summary>
        [ExportableValue("acquisitionTotal")]
        public decimal AcquisitionTotal { get; set; }
        [ExportableValue("acquisitionPrice")]
        public decimal AcquisitionPrice { get; set; }
        [ExportableValue("acquisitionPriceIndexed")]
        public decimal AcquisitionPriceIndexed { get; set; }
        [ExportableValue("acquisitionPriceIndex")]
        public decimal AcquisitionPriceIndex { get; set; }
        [ExportableValue("investmentTotal")]
        public decimal InvestmentTotal { get; set; }
        [ExportableChildList("investments", "investment")]
        public Collection<RealestateInvestmentResult> InvestementResults { get; set; }
        [ExportableValue("saleTotal")]
        public decimal SaleTotal { get; set; }
        [ExportableValue("netGain")]
        public decimal NetGain { get; set; }
        /// <summary>
        /// The remaining net gain, the deferred amount and the remaining taxable gain are stored as
        /// set. No relationship between them is enforced in this class.
        /// </summary>
        [ExportableValue("netGainRemaining")]
        public decimal NetGainRemaining { get; set; }
        [ExportableValue("deferredAmount")]
        public decimal DeferredAmount { get; set; }
        [ExportableValue("taxableGainRemaining")]
        public decimal TaxableGainRemaining { get; set; }
        [ExportableValue("ratedefiningGain")]
        public decimal RatedefiningGain { get; set; }
    }
}
