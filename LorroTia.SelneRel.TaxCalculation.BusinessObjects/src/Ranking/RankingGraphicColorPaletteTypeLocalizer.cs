/*
 * Maps each color palette enum value to its localized display text from the assembly's resources,
 * for use by the EnumLocalizer base class.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Properties;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    public class RankingGraphicColorPaletteTypeLocalizer : EnumLocalizer<RankingGraphicColorPaletteType>
    {
        /// <summary>
        /// Default and Alternative each return their own resource string. Any other value, such as
        /// an integer cast to the enum, falls to the default branch and returns null rather than
        /// throwing.
        /// </summary>
        protected override string GetLocalizedEnumString(RankingGraphicColorPaletteType value)
        {
            switch (value)
            {
                case RankingGraphicColorPaletteType.Default:
                {
                    return Resources.EnumTextColorPaletteDefault;
                }
                case RankingGraphicColorPaletteType.Alternative:
                {
                    return Resources.EnumTextColorPaletteAlternative;
                }
                default:
                {
                    return null;
                }
            }
        }
    }
}
