using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Canton nach einem Umzug bzw. bei juristischen Personen
    /// </summary>
    internal class CantonLegalBodyMigration : Canton
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed name, independent of the class name; it must differ from the other canton
            // variants.
            return "KantonU";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own sheet cell so the relocation canton does not overwrite the main canton cell.
            return Resources.CantonLegalBodyMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Municipality lists for legal entities after a move look this control up by this
            // kind.
            return ControlKind.CantonLegalBodyMigration;
        }
    }
}
