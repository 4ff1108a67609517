namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking
{
    using System.Drawing;

    /// <summary>
    /// Farben fuer Ranglistediagramm.
    /// </summary>
    public class PCRankingColorPalette
    {
        /// <summary>
        /// Gets or sets Bundes Gewinnsteuer.
        /// </summary>
        public Color TaxFederal { get; set; }

        /// <summary>
        /// Gets or sets Kantonale Gewinn- und Kapitalsteuer.
        /// </summary>
        public Color TaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde Gewinn- und Kapitalsteuer.
        /// </summary>
        public Color TaxMunicipality { get; set; }

        /// <summary>
        /// Gets or sets Kirchgemeinde Gewinn- und Kapitalsteuer.
        /// </summary>
        public Color TaxParish { get; set; }
    }
}
