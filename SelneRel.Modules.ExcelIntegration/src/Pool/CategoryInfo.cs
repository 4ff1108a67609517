/*
 * Serializable source data for Category: a localizable caption and description plus an integer
 * sequence.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool
{
    [System.Serializable]
    public class CategoryInfo
    {
        public LocalizableString Caption { get; set; }
        public LocalizableString Description { get; set; }

        public int Sequence { get; set; }
    }
}
