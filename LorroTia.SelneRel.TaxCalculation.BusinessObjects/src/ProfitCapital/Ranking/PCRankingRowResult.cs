namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking
{
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteparameter Steuergeinnsteuer und Kapitalsteuer.
    /// </summary>
    public class PCRankingRowResult : RankingRowResult
    {
        /// <summary>
        /// Gets or sets Steuer Bund.
        /// </summary>
        [ExportableValue("profitTaxFederal")]
        public decimal ProfitFederalTax { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde und Kanton Gewinnsteuer.
        /// </summary>
        [ExportableValue("profitTaxCantonMunicipality")]
        public decimal ProfitCantonMunicipalityTotalTax { get; set; }

        /// <summary>
        /// Gets or sets Einzelfirma Gewinnsteuer.
        /// </summary>
        [ExportableValue("unitaryProfitTax")]
        public decimal ProfitUnitaryTax { get; set; }

        /// <summary>
        /// Gets or sets Gewinnsteuer Kanton.
        /// </summary>
        [ExportableValue("profitTaxCanton")]
        public decimal ProfitCantonTax { get; set; }

        /// <summary>
        /// Gets or sets Gewinnsteuer Gemeinde.
        /// </summary>
        [ExportableValue("profitTaxMunicipality")]
        public decimal ProfitMunicipalityTax { get; set; }

        /// <summary>
        /// Gets or sets Gewinnsteuer Kirchgemeinde.
        /// </summary>
        [ExportableValue("profitTaxParish")]
        public decimal ProfitParishTax { get; set; }

        /// <summary>
        /// Gets or sets Kapitalsteuer.
        /// </summary>
        [ExportableValue("capitalTotalTaxes")]
        public decimal CapitalTotalTaxes { get; set; }

        /// <summary>
        /// Gets or sets Kapitalsteuer Kanton.
        /// </summary>
        [ExportableValue("capitalTaxCanton")]
        public decimal CapitalCantonTax { get; set; }

        /// <summary>
        /// Gets or sets Einzelfirma Kapitalsteuer.
        /// </summary>
        [ExportableValue("capitalUnitaryTax")]
        public decimal CapitalUnitaryTax { get; set; }

        /// <summary>
        /// Gets or sets Kapitalsteuer Gemeinde.
        /// </summary>
        [ExportableValue("capitalTaxMunicipality")]
        public decimal CapitalMunicipalityTax { get; set; }

        /// <summary>
        /// Gets or sets Kapitalsteuer Kirchgemeinde.
        /// </summary>
        [ExportableValue("capitalTaxParish")]
        public decimal CapitalParishTax { get; set; }

        /// <summary>
        /// Gets or sets Total Steuer Kanton.
        /// </summary>
        [ExportableValue("totalTaxCanton")]
        public decimal TotalTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Total Steuer Gemeinde.
        /// </summary>
        [ExportableValue("totalTaxMunicipality")]
        public decimal TotalTaxMunicipality { get; set; }

        /// <summary>
        /// Gets or sets Total Steuer Kirchgemeinde.
        /// </summary>
        [ExportableValue("totalTaxParish")]
        public decimal TotalTaxParish { get; set; }
    }
}
