namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking
{
    using System.Drawing;

    /// <summary>
    /// Farben fuer Ranglistediagramm.
    /// </summary>
    public class IGRankingColorPalette
    {
        /// <summary>
        /// Gets or sets Erbschaftsteuer Kanton.
        /// </summary>
        public Color InheritanceTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Erbschaftsteuer Kanton ohne Freibetrag.
        /// </summary>
        public Color SuccessionTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksteuer Kanton.
        /// </summary>
        public Color TransferTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Erbschaftsteuer Gemeinde.
        /// </summary>
        public Color InheritancTaxMunicipality { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksteuer Gemeinde.
        /// </summary>
        public Color TransferTaxMunicipality { get; set; }
    }
}
