namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    /// <summary>
    /// Line widths of the provision charts. A null width leaves the plotter's own default.
    /// </summary>
    public class StylePalette
    {
        /// <summary>
        /// The widths the plotter falls back to: 1 for the stacked columns, 2 for the line bars.
        /// </summary>
        public static StylePalette DefaultStylePalette => new StylePalette
        {
            ProvisionColumnSeriesStrokeWidth = 1,
            ProvisionLineBarSeriesStrokeWidth = 2
        };

        public double? ProvisionColumnSeriesStrokeWidth { get; set; }

        public double? ProvisionLineBarSeriesStrokeWidth { get; set; }
    }
}
