/*
 * Serializable pair linking a VariantType to the key string stored for it.
 */
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Settings
{
    [System.Serializable]
    public class VariantSetting
    {
        #region Properties

        public VariantType VariantType { get; set; }

        public string VariantKey { get; set; }

        #endregion
    }
}
