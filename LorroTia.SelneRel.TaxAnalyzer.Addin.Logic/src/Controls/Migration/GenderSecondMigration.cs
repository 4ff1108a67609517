using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für das Geschlecht nach einem Umzug für die zweite Person
    /// </summary>
    internal class GenderSecondMigration : GenderSecond
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; choices come from GenderSecond.
            return "Geschlecht2";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell for the second person's gender after the move.
            return Resources.GenderSecondMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Distinct kind for the second person after the move.
            return ControlKind.GenderSecondMigration;
        }
    }
}
