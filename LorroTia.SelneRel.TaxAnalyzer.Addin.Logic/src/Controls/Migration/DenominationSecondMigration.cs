using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für die Konfession nach einem Umzug für die zweite Person
    /// </summary>
    internal class DenominationSecondMigration : DenominationSecond
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; choices come from DenominationSecond.
            return "Konfession2";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell for the second person's denomination after the move.
            return Resources.DenominationSecondMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Distinct kind keeps it apart from DenominationTypeSecond used by ParishSecond.
            return ControlKind.DenominationTypeSecondMigration;
        }
    }
}
