using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls.Migration
{
    /// <summary>Second pillar contributions control of an old template.</summary>
    internal class WithSecondPillarMigration : WithSecondPillar
    {
        /// <summary>
        /// Literal name of the control in an old template; everything not overridden here is
        /// inherited from WithSecondPillar.
        /// </summary>
        protected override string GetControlName()
        {
            return "BeitraegeS23";
        }

        protected override string GetCellName()
        {
            return Resources.WithSecondPillarMigrationCellName;
        }

        protected override ControlKind GetControlKind()
        {
            return ControlKind.WithSecondPillarMigration;
        }
    }
}
