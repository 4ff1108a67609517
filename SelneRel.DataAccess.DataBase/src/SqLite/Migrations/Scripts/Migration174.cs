/*
 * Lowers every stored LobPlanRetirementBenefitsType value above 0 by one in the table
 * LobPlanRetirementBenefits, and leaves 0 untouched. Down throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

[MigrationVersion(174)]
internal class Migration174 : IDbMigration
{
    public void Up(ICommandFactory commandFactory)
    {
        using var command = commandFactory.CreateCommand();
        // For example, 3 becomes 2 and 1 becomes 0, so rows that held 0 and rows that held 1 both
        // end up as 0.
        command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- update enum value
                    --------------------------------------------------------------------------------------------------------

                    update LobPlanRetirementBenefits set LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType - 1 where LobPlanRetirementBenefitsType > 0;
                ";
        command.ExecuteNonQuery();
    }

    public void Down(ICommandFactory commandFactory)
    {
        // The shift cannot be reversed, because the update merges 0 and 1 into the same value.
        throw new System.NotSupportedException();
    }
}
