namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das ProfitCapitalVariantResult hält die Resultatewerte der Rechnung "Steuergewinn und Kapital" für eine Steuerperiode mit ihren
    /// verschiedenen Variant-Steuerberechnungen fest.
    /// </summary>
    /// <seealso cref="IBusinessResultObject" />
    [Serializable]
    public class ProfitCapitalVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalVariantResult"/> class.
        /// </summary>
        public ProfitCapitalVariantResult()
        {
            // The collection is created here because the setter is private and callers can only
            // add to it. The exported "taxpayers" list is therefore empty, never null, on a fresh
            // instance.
            this.TaxPayerResults = new Collection<ProfitCapitalTaxPayerResult>();
        }

        /// <summary>
        /// Gets or sets the primary id of the <see cref="ProfitCapitalVariantResult"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets TaxPayerResults.
        /// </summary>
        [ExportableChildList("taxpayers", "taxpayer")]
        public Collection<ProfitCapitalTaxPayerResult> TaxPayerResults { get; private set; }

        /// <summary>
        /// Gets or sets VariantTotal.
        /// </summary>
        [ExportableValue("variantTotal")]
        public decimal VariantTotal { get; set; }
    }
}
