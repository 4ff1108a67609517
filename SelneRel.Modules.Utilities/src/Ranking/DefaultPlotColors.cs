using System.Drawing;

namespace SelneRel.Modules.Utilities.Ranking
{
    /// <summary>
    /// The colours the progression and ranking plots start with, one per tax level and rate line.
    /// </summary>
    public static class DefaultPlotColors
    {
        public static readonly Color TaxFederal = Color.FromArgb(0, 94, 35);

        public static readonly Color Canton = Color.FromArgb(0, 144, 54);

        public static readonly Color Municipality = Color.FromArgb(177, 202, 52);

        public static readonly Color MunicipalityDark = Color.FromArgb(120, 150, 30);

        public static readonly Color Parish = Color.FromArgb(253, 210, 121);

        public static readonly Color Marginal = Color.FromArgb(200, 30, 30);

        public static readonly Color Average = Color.FromArgb(30, 80, 180);
    }
}
