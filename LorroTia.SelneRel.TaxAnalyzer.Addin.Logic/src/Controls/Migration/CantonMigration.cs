using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Canton
    /// </summary>
    internal class CantonMigration : Canton
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; the list logic is taken unchanged from Canton.
            return "Kanton";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Separate cell for the relocation canton.
            return Resources.CantonMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // MunicipalityMigration and ParishLeadingMigration read the canton through this kind.
            return ControlKind.CantonMigration;
        }
    }
}
