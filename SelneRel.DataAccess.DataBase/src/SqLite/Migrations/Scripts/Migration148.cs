/*
 * Adds a nullable AdmissionYearEffective column to OasiIndividualAccount by rebuilding the table:
 * rename aside, create the new definition, copy every row with its Id, drop the old copy. Every
 * row that exists before this migration gets NULL in the new column, so code reading it has to
 * handle a missing year for those records.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(148)]
    internal class Migration148 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // The literal NULL in the last SELECT position fills AdmissionYearEffective,
                // matched by position to the last name in the INSERT list, and the column's NULL
                // declaration is what allows it. The new table keeps ON DELETE CASCADE on its
                // foreign key to FirstPillarDetails, and existing Ids are copied unchanged.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- OasiIndividualAccount:
                    -- - Add AdmissionYearEffective
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE OasiIndividualAccount  RENAME TO OasiIndividualAccountOld;

                    -- Create new table with correct structure
                    CREATE TABLE OasiIndividualAccount ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      FirstPillarId INTEGER NOT NULL,
                      IncomeUntilTodayTotal decimal(18,2) NULL,
                      EducationalCreditsUntilTodayTotal decimal(18,2) NULL,
                      EducationalCreditsCorrectionUntilTodayTotal decimal(18,2) NULL,
                      AdmissionYearEffective INTEGER NULL,
                      FOREIGN KEY (FirstPillarId) REFERENCES FirstPillarDetails (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO OasiIndividualAccount 
                    (
					  Id,
                      FirstPillarId,
                      IncomeUntilTodayTotal,
                      EducationalCreditsUntilTodayTotal,
                      EducationalCreditsCorrectionUntilTodayTotal,
                      AdmissionYearEffective
                    )
                    SELECT
                     Id,
                      FirstPillarId,
                      IncomeUntilTodayTotal,
                      EducationalCreditsUntilTodayTotal,
                      EducationalCreditsCorrectionUntilTodayTotal,
                      NULL
                    FROM OasiIndividualAccountOld;

                    DROP TABLE IF EXISTS OasiIndividualAccountOld;   
                ";
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down cannot be used to remove the added column again; it always throws.
            throw new NotSupportedException();
        }
    }
}
