/*
 * Rebuilds ProfitCapitalTaxPayer to add the NOT NULL boolean IsIdealPurpose, in one script that
 * renames the table to ProfitCapitalTaxPayerOld, recreates it, copies all rows and drops the Old
 * copy.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(187)]
    internal class Migration187 : IDbMigration
    {
        /// <summary>
        /// The ProfitCapitalVariantId foreign key keeps ON DELETE CASCADE, so with enforcement on,
        /// deleting a ProfitCapitalVariant row removes its tax payers.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Every existing tax payer gets 0 for IsIdealPurpose, so it reads as false. The
                // column sits before ProfitCapitalVariantId, and the INSERT and SELECT lists keep
                // it in that same position.
                cmd.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- Add field IsIdealPurpose to ProfitCapitalTaxPayer Table
                --------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE ProfitCapitalTaxPayer RENAME TO ProfitCapitalTaxPayerOld;

                CREATE TABLE ProfitCapitalTaxPayer ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Description text NULL,
                    LegalForm INTEGER NULL,
                    Sequence INTEGER NOT NULL,
                    IsIdealPurpose boolean NOT NULL,
                    ProfitCapitalVariantId INTEGER NOT NULL,
                    FOREIGN KEY (ProfitCapitalVariantId) REFERENCES ProfitCapitalVariant (Id) ON DELETE CASCADE
                );

                -- Migrate data
                INSERT INTO ProfitCapitalTaxPayer (
                    Id,
                    Description,
                    LegalForm,
                    Sequence,
                    IsIdealPurpose,
                    ProfitCapitalVariantId
                )
                SELECT
                    Id,
                    Description,
                    LegalForm,
                    Sequence,
                    0,
                    ProfitCapitalVariantId
                FROM ProfitCapitalTaxPayerOld;


                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS ProfitCapitalTaxPayerOld;
                ";

                // The Old table must still exist when the INSERT runs, which is why its DROP comes
                // last.
                cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Always throws NotSupportedException, so IsIdealPurpose cannot be removed through this
        /// class once it is added.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
