using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für DegreeOfRelationship nach einem Umzug
    /// </summary>
    internal class DegreeOfRelationshipMigration : DegreeOfRelationship
    {
        /// <summary>
        /// Gibt den Namen des Controls als String zurück
        /// </summary>
        protected override string GetControlName()
        {
            // Fixed control name; choices come unchanged from DegreeOfRelationship.
            return "Empfaenger";
        }

        /// <summary>
        /// Gibt die Exceldatei-Zell-Variable für den Wert als String zurück
        /// </summary>
        protected override string GetCellName()
        {
            // Own cell for the relocation case.
            return Resources.DegreeOfRelationshipMigrationCellName;
        }

        /// <summary>
        /// Gibt die Art des Variants einer Surchrage an
        /// </summary>
        protected override ControlKind GetControlKind()
        {
            // Distinct kind keeps this apart from the main degree of relationship control.
            return ControlKind.DegreeOfRelationshipMigration;
        }
    }
}
