using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Geschlecht nach einem Umzug
    /// </summary>
    internal class GenderLeadingMigration : GenderLeading
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; choices come from GenderLeading.
            return "Geschlecht1";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell for the relocation case.
            return Resources.GenderLeadingMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Distinct kind so lookups do not return the main gender control.
            return ControlKind.GenderLeadingMigration;
        }
    }
}
