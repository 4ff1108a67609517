/*
 * Holds one OxyColor per chart role. Most roles are a pillar or benefit kind split into a
 * leading-person and a second-person color, plus a default and a need color. DefaultColorPalette
 * creates one shared instance on first access. Its properties stay settable, so changing them on
 * that instance changes the colors that every caller of DefaultColorPalette sees.
 */
using System;
using System.Threading;
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    public class ColorPalette
    {
        /// <summary>
        /// PublicationOnly lets several threads run the factory at once on first access, but only
        /// one result is stored and every caller gets that same instance.
        /// </summary>
        private static readonly Lazy<ColorPalette> LazyDefaultColorPalette =
            new Lazy<ColorPalette>(() => CreateDefaultColorPalette(), LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Gets the predefined default color palette.
        /// </summary>
        public static ColorPalette DefaultColorPalette => LazyDefaultColorPalette.Value;

        private static ColorPalette CreateDefaultColorPalette()
        {
            // All colors are fully opaque. Some roles share values: both wage-continuation colors
            // equal PersonSecond, and each FinanceIncome color equals the Finance color for the
            // same person, so these roles cannot be told apart by color alone.
            return new ColorPalette
            {
                Default = OxyColor.FromArgb(255, 0, 0, 0),
                PersonLeadingFirstPillar = OxyColor.FromArgb(255, 0, 168, 120),
                PersonSecondFirstPillar = OxyColor.FromArgb(255, 69, 191, 156),
                PersonLeadingSecondPillar = OxyColor.FromArgb(255, 130, 153, 184),
                PersonSecondSecondPillar = OxyColor.FromArgb(255, 158, 174, 197),
                PersonLeadingWageContinuation = OxyColor.FromArgb(255, 140, 137, 135),
                PersonSecondWageContinuation = OxyColor.FromArgb(255, 140, 137, 135),
                PersonLeadingThirdPillarPlanned = OxyColor.FromArgb(255, 242, 211, 89),
                PersonSecondThirdPillarPlanned = OxyColor.FromArgb(255, 245, 223, 134),
                PersonLeadingThirdPillarExisting = OxyColor.FromArgb(255, 223, 154, 87),
                PersonSecondThirdPillarExisting = OxyColor.FromArgb(255, 231, 181, 132),
                PersonLeadingFinance = OxyColor.FromArgb(255, 234, 106, 86),
                PersonSecondFinance = OxyColor.FromArgb(255, 239, 146, 132),
                PersonLeadingFinanceIncome = OxyColor.FromArgb(255, 234, 106, 86),
                PersonSecondFinanceIncome = OxyColor.FromArgb(255, 239, 146, 132),
                PersonLeadingIncome = OxyColor.FromArgb(255, 192, 187, 185),
                PersonSecondIncome = OxyColor.FromArgb(255, 209, 205, 204),
                PersonLeading = OxyColor.FromArgb(255, 88, 85, 85),
                PersonSecond = OxyColor.FromArgb(255, 140, 137, 135),
                Need = OxyColor.FromArgb(255, 158, 58, 42)
            };
        }

        /// <summary>
        /// Gets or sets the default color (black)
        /// </summary>
        public OxyColor Default { get; set; }

        /// <summary>
        /// Each pillar role has a leading-person and a second-person color, and
        /// PillarToColorConverter picks one of each pair by its isLeading flag.
        /// </summary>
        public OxyColor PersonLeadingFirstPillar { get; set; }

        public OxyColor PersonSecondFirstPillar { get; set; }

        public OxyColor PersonLeadingSecondPillar { get; set; }

        public OxyColor PersonSecondSecondPillar { get; set; }

        public OxyColor PersonLeadingThirdPillarExisting { get; set; }

        public OxyColor PersonSecondThirdPillarExisting { get; set; }

        public OxyColor PersonLeadingThirdPillarPlanned { get; set; }

        public OxyColor PersonSecondThirdPillarPlanned { get; set; }

        public OxyColor PersonLeadingFinance { get; set; }

        public OxyColor PersonSecondFinance { get; set; }

        public OxyColor PersonLeadingFinanceIncome { get; set; }

        public OxyColor PersonSecondFinanceIncome { get; set; }

        public OxyColor PersonLeadingIncome { get; set; }

        public OxyColor PersonSecondIncome { get; set; }

        /// <summary>
        /// PillarToColorConverter picks this pair instead of the second-pillar pair for
        /// second-pillar benefits of type WageContinuation.
        /// </summary>
        public OxyColor PersonLeadingWageContinuation { get; set; }

        public OxyColor PersonSecondWageContinuation { get; set; }


        /// <summary>
        /// Color for the leading person, the counterpart of PersonSecond below.
        /// </summary>
        public OxyColor PersonLeading { get; set; }

        /// <summary>
        /// Gets or sets the color of the second person
        /// </summary>
        public OxyColor PersonSecond { get; set; }

        /// <summary>
        /// Gets or sets the color indicating the need
        /// </summary>
        public OxyColor Need { get; set; }
    }
}
