/*
 * Maps each ranking graphic enum value to its localized display text from the assembly's
 * resources, for use by the EnumLocalizer base class.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Properties;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    public class RankingGraphicTypeLocalizer : EnumLocalizer<RankingGraphicType>
    {
        /// <summary>
        /// HeatMap and BarChart return their resource strings. Any value not listed, including an
        /// integer cast to the enum, returns null.
        /// </summary>
        protected override string GetLocalizedEnumString(RankingGraphicType value)
        {
            switch (value)
            {
                case RankingGraphicType.HeatMap:
                {
                    return Resources.EnumTextHeatMap;
                }
                case RankingGraphicType.BarChart:
                {
                    return Resources.EnumTextBarChart;
                }
            default:
                {
                    return null;
                    }
            }
        }
    }
}
