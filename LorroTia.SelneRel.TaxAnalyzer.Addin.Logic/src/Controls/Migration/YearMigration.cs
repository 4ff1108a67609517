using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>Tax year control of an old template.</summary>
    internal class YearMigration : Year
    {
        /// <summary>
        /// Literal name of the control in an old template; everything not overridden here is
        /// inherited from Year.
        /// </summary>
        protected override string GetControlName()
        {
            return "Steuerjahr";
        }

        protected override string GetCellName()
        {
            return Resources.YearMigrationCellName;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.YearMigration;
        }
    }
}
