/*
 * Clears HasPremiumWaiver to NULL on every LobPlan row and sets it to 1 on every LobPlanDefinition
 * row, since neither UPDATE has a WHERE clause.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(150)]
    internal class Migration150 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                command.CommandText = @"
                   -- Set Premium waiver to null and true
                   UPDATE LobPlan 
                   SET HasPremiumWaiver = NULL;

                   UPDATE LobPlanDefinition 
                   SET HasPremiumWaiver = 1;
                ";
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Undoing this is not supported, and the earlier LobPlan values are overwritten
            // without being kept anywhere.
            throw new NotSupportedException();
        }
    }
}
