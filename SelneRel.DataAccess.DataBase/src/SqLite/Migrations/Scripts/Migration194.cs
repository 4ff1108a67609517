/*
 * Creates the ProfitCapitalTaxReformOasiFinancing table. Each of its rows belongs to one
 * ProfitCapitalDomicile row through ProfitCapitalDomicileId and carries seven nullable
 * decimal(18,2) amounts. No existing data is touched, and Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(194)]
    class Migration194 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // This is a plain CREATE TABLE without IF NOT EXISTS, so running the script on a
                // database that already has this table raises an error instead of leaving the
                // table as it is.
                command.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- create new table ProfitCapitalTaxReformOasiFinancing
                --------------------------------------------------------------------------------------------------------

                CREATE TABLE ProfitCapitalTaxReformOasiFinancing ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    GrossProfitPatentbox decimal(18,2) NULL,
                    ReleaseHiddenReserves decimal(18,2) NULL,
                    OffsettingEntry decimal(18,2) NULL,
                    TotalResearchDevelopment decimal(18,2) NULL,
                    AdditionalTaxableCapitalHiddenReserves decimal(18,2) NULL,
                    ResearchDevelopment decimal(18,2) NULL,
                    DeductionSelfFinancing decimal(18,2) NULL,
                    ProfitCapitalDomicileId INTEGER NOT NULL,
                    FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id) ON DELETE CASCADE
                );
                ";
                // Because ProfitCapitalDomicileId is declared ON DELETE CASCADE, deleting a
                // domicile row also removes its financing rows, provided SQLite foreign key
                // enforcement is on for the connection.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down always throws NotSupportedException; the new table is not dropped through this
            // class.
            throw new System.NotSupportedException();
        }
    }
}
