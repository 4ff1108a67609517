/*
 * Rebuilds FirstPillarDetails to add a nullable RetirementMonth column next to RetirementAge. Each
 * row's Id, ProvisionId and RetirementAge are copied, and RetirementMonth is left NULL for every
 * existing row. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(193)]
    class Migration193 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Only the three listed columns are copied. If FirstPillarDetailsOld had any other
                // column, its data goes away when that table is dropped at the end of the script.
                command.CommandText = @"


                ALTER TABLE FirstPillarDetails RENAME TO FirstPillarDetailsOld;

                CREATE TABLE FirstPillarDetails(
                     Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                     ProvisionId INTEGER NOT NULL,
                     RetirementAge INTEGER NULL,
                     RetirementMonth INTEGER NULL,
                     FOREIGN KEY(ProvisionId) REFERENCES Provision(Id) ON DELETE CASCADE
                     );

                -- Migrate data
                INSERT INTO FirstPillarDetails (
                    Id,
                    ProvisionId,
                    RetirementAge,
                    RetirementMonth
                )
                SELECT
                    Id,
                    ProvisionId,
                    RetirementAge,
                    NULL
                FROM FirstPillarDetailsOld;

                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS FirstPillarDetailsOld;
                ";
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
