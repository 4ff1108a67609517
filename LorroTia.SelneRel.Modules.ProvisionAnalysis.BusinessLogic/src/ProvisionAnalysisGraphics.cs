/*
 * Static entry points that build chart graphics for a provision variant and its result. Each call
 * creates a fresh ProvisionAnalysisPlotter and forwards every argument to it, so no state is kept
 * between calls.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic
{
    #region Region Using
    
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
    
    #endregion

    public static class ProvisionAnalysisGraphics
    {
        /// <summary>
        /// The plotter takes the result before the variant, so the first two arguments swap places
        /// when passed on; the legend and the short-term part are shown unless turned off.
        /// </summary>
        public static Graphic CreateGraphicDetailPlot(ProvisionVariant provisionVariant, ProvisionVariantResult provisionVariantResult, EventType eventType, bool leading, Language language, ColorPalette colorPalette, StylePalette stylePalette, bool withLegend = true, bool showShortTerm = true)
        {
            ProvisionAnalysisPlotter plotter = new ProvisionAnalysisPlotter();
            return plotter.CreateDetailPlot(provisionVariantResult, provisionVariant, eventType, leading, language, colorPalette, stylePalette, withLegend, showShortTerm);
        }

        /// <summary>
        /// Same pattern as the detail plot, with the arguments passed on in the order they arrive.
        /// </summary>
        public static Graphic CreateComparePlot(ProvisionVariant variant, ProvisionVariantResult variantResult, bool leading, Language language, ColorPalette colorPalette, StylePalette stylePalette)
        {
            ProvisionAnalysisPlotter plotter = new ProvisionAnalysisPlotter();
            return plotter.CreateComparePlot(variant, variantResult, leading, language, colorPalette, stylePalette);
        }
    }
}
