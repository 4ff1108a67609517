/*
 * Recreates two tables that reference ProvisionVariants. ProvisionDomicileDatas is dropped and
 * created empty with an index on ProvisionVariantId, so none of its earlier rows survive.
 * ProvisionGeneralSettings is rebuilt by rename, create, copy and drop, and InclusiveTaxes is set
 * to 0 on every copied row. Up runs both parts as one script, and Down refuses to run.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(149)]
    internal class Migration149 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // Unlike ProvisionGeneralSettings, ProvisionDomicileDatas is dropped without
                // copying, so after Up it holds no rows until new ones are written. DROP INDEX IF
                // EXISTS before CREATE INDEX stops the script failing when an index with that name
                // already exists, since SQLite keeps index names in one schema-wide namespace. The
                // literal 0 in the SELECT fills InclusiveTaxes, which is NOT NULL, ninth in both
                // lists, so every copied row gets 0 whatever the old table held.
                command.CommandText = @"

                    -- Rename current table
                    DROP TABLE IF EXISTS ProvisionDomicileDatas;;

                    -- Create new table with correct structure
                    CREATE TABLE ProvisionDomicileDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      CantonTypeValue INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParishSecond text NULL,
                      ProvisionVariantId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                    DROP INDEX IF EXISTS IX_FK_ProvisionDomicileDataEntity_ProvisionVariant;
                    CREATE INDEX IX_FK_ProvisionDomicileDataEntity_ProvisionVariant ON ProvisionDomicileDatas(ProvisionVariantId);

                    -- Rename current table
                    ALTER TABLE ProvisionGeneralSettings  RENAME TO ProvisionGeneralSettingsOld;

                    -- Create new table with correct structure
                    CREATE TABLE ProvisionGeneralSettings ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      InterestOnCapitalRate decimal(18,2) NOT NULL,
                      InflationRate decimal(18,2) NOT NULL,
                      WithAssets boolean NOT NULL,
                      WithOffers boolean NOT NULL,
                      WithSpouseBenefits boolean NOT NULL,
                      WithShortTermDisability boolean NOT NULL,
                      WithIncome boolean NOT NULL,
                      InclusiveTaxes boolean NOT NULL,
                      GapCalculationTypeRetirement INTEGER NOT NULL,
                      GapCalculationRetirementUntilAge INTEGER NULL,
                      ProvisionVariantId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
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
                      InclusiveTaxes,
                      GapCalculationTypeRetirement,
                      GapCalculationRetirementUntilAge,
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
                      WithIncome,
                      0,
                      GapCalculationTypeRetirement,
                      GapCalculationRetirementUntilAge,
                      ProvisionVariantId
                    FROM ProvisionGeneralSettingsOld;

                    DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;   
                ";
                // The statements run top to bottom in one call. The old ProvisionGeneralSettings
                // table is read before its DROP at the end of the script.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Dropped domicile rows cannot be brought back, and this method always throws.
            throw new NotSupportedException();
        }
    }
}
