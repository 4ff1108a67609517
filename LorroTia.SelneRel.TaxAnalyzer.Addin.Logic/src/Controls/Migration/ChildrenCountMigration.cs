using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Kinderanzahl nach einem Umzug
    /// </summary>
    internal class ChildrenCountMigration : ChildrenCount
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; counting logic comes unchanged from ChildrenCount.
            return "AnzKinder";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Separate cell so the value after the move is stored apart from the main one.
            return Resources.ChildrenCountMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Distinct kind so lookups do not confuse it with the main children count.
            return ControlKind.ChildrenCountMigration;
        }
    }
}
