namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Contains the color defintions for a progression grafig.
    /// </summary>
    [Serializable]
    public class ProgressionColorPalette
    {
        /// <summary>
        /// Gets or sets the color for the federal tax bar.
        /// </summary>
        public Color TaxFederal { get; set; }

        /// <summary>
        /// Gets or sets the color for the canton tax bar.
        /// </summary>
        public Color TaxCanton { get; set; }

        /// <summary>
        /// Gets or sets the color for the municipality tax bar.
        /// </summary>
        public Color TaxMunicipality { get; set; }

        /// <summary>
        /// Gets or sets the color for the parish tax bar.
        /// </summary>
        public Color TaxParish { get; set; }

        /// <summary>
        /// Gets or sets the color of the marginal tax rate line.
        /// </summary>
        public Color MarginalTaxRate { get; set; }

        /// <summary>
        /// Gets or sets the color of the avarage tax rate line.
        /// </summary>
        public Color AvarageTaxRate { get; set; }
    }
}
