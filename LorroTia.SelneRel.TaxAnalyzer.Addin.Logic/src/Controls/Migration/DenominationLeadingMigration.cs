using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Konfession nach einem Umzug
    /// </summary>
    internal class DenominationLeadingMigration : DenominationLeading
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; choices come from DenominationLeading.
            return "Konfession1";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell for the relocation case.
            return Resources.DenominationLeadingMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // ParishLeadingMigration reads the denomination through this kind, so changing it
            // breaks that parish list.
            return ControlKind.DenominationTypeLeadingMigration;
        }
    }
}
