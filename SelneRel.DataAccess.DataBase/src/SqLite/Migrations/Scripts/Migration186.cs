/*
 * Creates the new table IncomeDetailThirdPartyChildCares, which links an IncomeDetails row and a
 * Children row with an effective cost and a responsibility value; no existing data is touched.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(186)]
    internal class Migration186 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            // With foreign key enforcement on, deleting an IncomeDetails row removes its
            // child-care rows by CASCADE, while NO ACTION blocks deleting a Children row that is
            // still referenced here.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                 -- add new table IncomeDetailThirdPartyChildCares
                ------------------------------------------------------------------------------------------------------------

                -- Create table
                CREATE TABLE IncomeDetailThirdPartyChildCares(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    EffectiveCosts decimal(18, 2) NOT NULL,
                    IncomeDetailId INTEGER NOT NULL,
                    ChildId INTEGER NOT NULL,
                    Responsibility decimal(1, 1) NOT NULL,
                    FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE,
                    FOREIGN KEY (ChildId) REFERENCES Children (Id) ON DELETE NO ACTION
                    );
                ";

                // SQLite does not enforce the precision in decimal(1, 1) or decimal(18, 2); the
                // declared types only give the columns numeric affinity. The script fails if the
                // table already exists, because it uses CREATE TABLE without IF NOT EXISTS.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
