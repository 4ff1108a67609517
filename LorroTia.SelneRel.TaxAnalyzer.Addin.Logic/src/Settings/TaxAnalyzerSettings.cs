/*
 * Serializable container for the user's language choice and a list of per-variant settings.
 */
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Settings
{
    [System.Serializable]
    public class TaxAnalyzerSettings
    {
        #region Properties

        public string UserLanguage { get; set; }

        public Collection<VariantSetting> VariantSettings { get; set; }

        #endregion

        #region public methods

        public TaxAnalyzerSettings()
        {
            // Starts with an empty collection so callers can add entries without a null check. The
            // public setter can still assign null.
            this.VariantSettings = new Collection<VariantSetting>();
        }

        #endregion
    }
}
