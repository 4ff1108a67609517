/*
 * Holds the rate-defining and taxable capital values of one domicile, each split by cantonal and
 * federal level and by leading and second person. The properties marked with an export attribute
 * get the given key; the domicile id and the other and total amounts carry none.
 */
using System;

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    [Serializable]
    public class CapitalTaxableValueResult
    {
        /// <summary>
        /// Links this result to its domicile; it has no export attribute, unlike the rate and
        /// taxable values.
        /// </summary>
        public int DomicileId { get; set; }

        [ExportableValue("ratedefCantonLeading")]
        public decimal RatedefCantonLeading { get; set; }

        [ExportableValue("ratedefCantonSecond")]
        public decimal RatedefCantonSecond { get; set; }

        [ExportableValue("ratedefFederalLeading")]
        public decimal RatedefFederalLeading { get; set; }

        [ExportableValue("ratedefFederalSecond")]
        public decimal RatedefFederalSecond { get; set; }

        [ExportableValue("taxableCantonLeading")]
        public decimal TaxableCantonLeading { get; set; }

        [ExportableValue("taxableCantonSecond")]
        public decimal TaxableCantonSecond { get; set; }

        [ExportableValue("taxableFederalLeading")]
        public decimal TaxableFederalLeading { get; set; }

        [ExportableValue("taxableFederalSecond")]
        public decimal TaxableFederalSecond { get; set; }

        /// <summary>
        /// Other capital payments and total amounts per person, kept without an export key.
        /// </summary>
        public decimal OtherCapitalPaymentsLeading { get; set; }

        public decimal OtherCapitalPaymentsSecond { get; set; }

        public decimal TotalAmountLeading { get; set; }

        public decimal TotalAmountSecond { get; set; }
    }
}
