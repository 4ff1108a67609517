using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>Civil status control of an old template.</summary>
    internal class PartnershipMigration : Partnership
    {
        /// <summary>
        /// Literal name of the control in an old template; everything not overridden here is
        /// inherited from Partnership.
        /// </summary>
        protected override string GetControlName()
        {
            return "Zivilstand";
        }

        protected override string GetCellName()
        {
            return Resources.PartnershipTypeMigrationCellName;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.PartnershipTypeMigration;
        }
    }
}
