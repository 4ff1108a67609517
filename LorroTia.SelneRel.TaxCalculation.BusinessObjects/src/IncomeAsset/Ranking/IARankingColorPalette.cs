using System.Drawing;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking
{
    /// <summary>
    /// IncomeAsset Ranking ColorPalette.
    /// </summary>
    public class IARankingColorPalette

    {
        /// <summary>
        /// Gets or sets the TaxFederal.
        /// </summary>
        /// <value>
        /// The TaxFederal.
        /// </value>
        public Color TaxFederal
        {
            // Colour used for the federal tax share in ranking charts. Its default is Color.Empty
            // until it is assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TaxCanton.
        /// </summary>
        /// <value>
        /// The TaxCanton.
        /// </value>
        public Color TaxCanton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TaxMunicipality.
        /// </summary>
        /// <value>
        /// The TaxMunicipality.
        /// </value>
        public Color TaxMunicipality
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TaxParish.
        /// </summary>
        /// <value>
        /// The TaxParish.
        /// </value>
        public Color TaxParish
        {
            get;
            set;
        }
    }
}
