/*
 * Replaces the ProvisionPersonalSettings table with a definition that drops two income columns and
 * adds three nullable need amounts, keeping every existing row under its old Id. Up renames the
 * current table aside, creates the new one, copies the kept columns and drops the old table, all
 * in one command; Down refuses to run.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(147)]
    internal class Migration147 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // Columns left out of the SELECT are not carried over, so IncomeBeforeRetirement
                // and IncomeToday values are gone once the renamed table is dropped. The three new
                // columns are declared NULL because every copied row receives a literal null for
                // them; a NOT NULL declaration would make the INSERT fail on any copied row. The
                // SELECT list must keep the same order as the INSERT list, since values are
                // matched by position.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- ProvisionPersonalSettings:
                    --                    - Remove IncomeBeforeRetirement
                    --                    - Remove IncomeToday
                    --                    - Add NeedRetirement
                    --                    - Add NeedDisability
                    --                    - Add NeedDeath
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvisionPersonalSettings  RENAME TO ProvisionPersonalSettingsOld;

                    -- Create new table with correct structure
                    CREATE TABLE ProvisionPersonalSettings ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      RetirementAge INTEGER NULL,
                      RetirementNeedsRate decimal(18,2) NOT NULL,
                      NeedRetirement decimal(18,2) NULL,
                      DisabilityNeedsRate decimal(18,2) NOT NULL,
                      NeedDisability decimal(18,2) NULL,
                      DeathNeedsRate decimal(18,2) NOT NULL,
                      NeedDeath decimal(18,2) NULL,
                      GapCalculationTypeDisability INTEGER NOT NULL,
                      GapCalculationDisabilityUntilAge INTEGER NULL,
                      GapCalculationTypeDeath INTEGER NOT NULL,
                      GapCalculationDeathUntilAgeSpouse INTEGER NULL,
                      ProvisionId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionId) REFERENCES Provision (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO ProvisionPersonalSettings 
                    (
					  Id,
                      RetirementAge,
                      RetirementNeedsRate,
                      NeedRetirement,
                      DisabilityNeedsRate,
                      NeedDisability,
                      DeathNeedsRate,
                      NeedDeath,
                      GapCalculationTypeDisability,
                      GapCalculationDisabilityUntilAge,
                      GapCalculationTypeDeath,
                      GapCalculationDeathUntilAgeSpouse,
                      ProvisionId
                    )
                    SELECT
                      Id,
                      RetirementAge,
                      RetirementNeedsRate,
                      null, --NeedRetirement
                      DisabilityNeedsRate,
                      null, --NeedDisability
                      DeathNeedsRate,
                      null, --NeedDeath
                      GapCalculationTypeDisability,
                      GapCalculationDisabilityUntilAge,
                      GapCalculationTypeDeath,
                      GapCalculationDeathUntilAgeSpouse,
                      ProvisionId
                    FROM ProvisionPersonalSettingsOld;

                    DROP TABLE IF EXISTS ProvisionPersonalSettingsOld;   


                ";
                // One call runs the whole script. The rename must come first so the new table can
                // take the original name, and the drop must come last, after the data has been
                // read.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Undoing this step is not supported, and the income values dropped by Up are no
            // longer in the database to restore.
            throw new NotSupportedException();
        }
    }
}
