/*
 * Rebuilds the ProvisionPersonalSettings table so that it gains two short-term disability columns:
 * DisabilityShortTermNeedsRate, which is NOT NULL, and NeedDisabilityShortTerm, which is nullable.
 * Up renames the live table, creates the new layout under the original name, copies every row
 * across and drops the renamed copy, all in one SQL script run by one command. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Tags this class as migration version 189.
    /// </summary>
    [MigrationVersion(189)]
    class Migration189 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The copy keeps each Id, so rows elsewhere that point at a settings row still
                // match. It fills the new short-term columns from the existing disability values:
                // a row with DisabilityNeedsRate 80.00 and NeedDisability 5000.00 comes out with
                // DisabilityShortTermNeedsRate 80.00 and NeedDisabilityShortTerm 5000.00. SQLite's
                // ADD COLUMN does not accept a NOT NULL column without a non-null default, so the
                // table is recreated instead.
                command.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- Add field InterestsEquityCapitalRate to ProvisionPersonalSettings Table
                --------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE ProvisionPersonalSettings RENAME TO ProvisionPersonalSettingsOld;

                CREATE TABLE ProvisionPersonalSettings ( 
                  Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                  RetirementAge INTEGER NULL,
                  RetirementNeedsRate decimal(18,2) NOT NULL,
                  NeedRetirement decimal(18,2) NULL,
                  DisabilityNeedsRate decimal(18,2) NOT NULL,
                  NeedDisability decimal(18,2) NULL,
                  DisabilityShortTermNeedsRate decimal(18,2) NOT NULL,
                  NeedDisabilityShortTerm decimal(18,2) NULL,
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
                INSERT INTO ProvisionPersonalSettings (
                    Id,
                    RetirementAge,
                    RetirementNeedsRate,
                    NeedRetirement,
                    DisabilityNeedsRate,
                    NeedDisability,
                    DisabilityShortTermNeedsRate,
                    NeedDisabilityShortTerm,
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
                    NeedRetirement,
                    DisabilityNeedsRate,
                    NeedDisability,
                    DisabilityNeedsRate,
                    NeedDisability,
                    DeathNeedsRate,
                    NeedDeath,
                    GapCalculationTypeDisability,
                    GapCalculationDisabilityUntilAge,
                    GapCalculationTypeDeath,
                    GapCalculationDeathUntilAgeSpouse,
                    ProvisionId
                FROM ProvisionPersonalSettingsOld;


                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS ProvisionPersonalSettingsOld;
                ";
                // Every statement of the script goes out in this one call. Nothing in this method
                // opens a transaction, so if a statement after the rename fails, the statements
                // that already ran stay applied.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // This migration has no reverse step: calling Down always throws
            // NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
