namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital
{
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

    /// <summary>
    /// Gewinn- und Kapital Steuerkoeffizienten.
    /// </summary>
    public class TaxCoefficientsProfitCapital
    {
        /// <summary>
        /// Gets or sets Kanton Gewinn.
        /// </summary>
        public TaxCoefficient CantonProfit { get; set; }

        /// <summary>
        /// Gets or sets Kanton Kapital.
        /// </summary>
        public TaxCoefficient CantonCapital { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde Gewinn.
        /// </summary>
        public TaxCoefficient MunicipalityProfit { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde Kapital.
        /// </summary>
        public TaxCoefficient MunicipalityCapital { get; set; }

        /// <summary>
        /// Gets or sets Kirchgemeinde Gewinn.
        /// </summary>
        public TaxCoefficient ParishProfit { get; set; }

        /// <summary>
        /// Gets or sets Kirchgemeinde Kapital.
        /// </summary>
        public TaxCoefficient ParishCapital { get; set; }
    }
}
