/*
 * Adds a required WithIncome flag to ProvisionGeneralSettings by renaming the table, creating it
 * again with the new column, copying every row and dropping the old copy, all in one SQL batch run
 * by Up. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(139)]
    internal class Migration139 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // WithIncome is NOT NULL and has no default, so the copy must supply a value. The
                // literal 1 sets it for every existing row: a row with WithAssets 0 arrives with
                // WithIncome 1. Ids and ProvisionVariantId are copied unchanged, so keys and links
                // stay the same.
                command.CommandText = @"
                    ALTER TABLE ProvisionGeneralSettings  RENAME TO ProvisionGeneralSettingsOld;
                    CREATE TABLE ProvisionGeneralSettings ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      InterestOnCapitalRate decimal(18,2) NOT NULL,
                      InflationRate decimal(18,2) NOT NULL,
                      WithAssets boolean NOT NULL,
                      WithOffers boolean NOT NULL,
                      WithSpouseBenefits boolean NOT NULL,
                      WithShortTermDisability boolean NOT NULL,
                      WithIncome boolean NOT NULL,
                      ProvisionVariantId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                    INSERT INTO ProvisionGeneralSettings 
                    (
                      Id,
                      InterestOnCapitalRate,
                      InflationRate,
                      WithAssets,
                      WithOffers,
                      WithSpouseBenefits,
                      WithShortTermDisability,
                      WithIncome,
                      ProvisionVariantId
                    )
                    SELECT
                      Id,
                      InterestOnCapitalRate,
                      InflationRate,
                      WithAssets,
                      WithOffers,
                      WithSpouseBenefits,
                      WithShortTermDisability,
                      1,
                      ProvisionVariantId
                    FROM ProvisionGeneralSettingsOld;
                    DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;    
                    ";

                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Requesting the reverse step always fails here, before any command is created.
            throw new System.NotSupportedException();
        }
    }
}
