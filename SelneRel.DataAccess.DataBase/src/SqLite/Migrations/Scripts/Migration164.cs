/*
 * Adds three nullable columns to AccidentInsurance: a daily allowance waiting period and two daily
 * allowance factors, below and over max. It does this with the same rebuild as the other scripts,
 * all in one multi-statement SQL text sent through a single command from the factory. The live
 * table is renamed aside and a table of the new shape is created under the old name. Every row is
 * then copied with its Id, NULL goes into the three new columns, and the renamed copy is dropped.
 * Down throws, so the change is one-way.
 */
using System;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Script
    /// </summary>
    /// <seealso cref="IDbMigration" />
    [MigrationVersion(164)]
    internal class Migration164 : IDbMigration
    {
        /// <summary>
        /// Ups the specified command factory.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // WARNING - dont' forget to turn off PRAGMA foreign_keys !
            using (DbCommand dbCmd = commandFactory.CreateCommand())
            {
                // The SELECT list must match the INSERT list position by position. The three nulls
                // sit exactly where the three new columns sit in the INSERT list, just before
                // EmploymentId and AccidentInsuranceDetailsId. For example, an old row with Id 12
                // and EmploymentId 4 comes back as Id 12, EmploymentId 4, with all three daily
                // allowance values NULL. The new columns are declared NULL, so these nulls are
                // accepted. Moving a column in only one list would shift every value after it into
                // the wrong column.
                dbCmd.CommandText =
                @"

                ------------------------------------------------------------------------------------------------------------
                ----- AccidentInsurance : add new field DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary
                ----- AccidentInsurance : add new field DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax
                ----- AccidentInsurance : add new field DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax
                ------------------------------------------------------------------------------------------------------------

             -- Rename current table
                ALTER TABLE AccidentInsurance  RENAME TO AccidentInsuranceOld;

                DROP TABLE IF EXISTS AccidentInsurance;
                CREATE TABLE AccidentInsurance(
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      HasAccidentInsurance boolean NOT NULL,
                      AccidentInsuranceInsuredSalary decimal(18,2) NULL,
                      AccidentInsuranceInsurerDescription text NULL,
                      HasAccidentInsuranceSupplementary boolean NOT NULL,
                      AccidentInsuranceSupplementaryInsuredSalary decimal(18,2) NULL,
                      AccidentInsuranceSupplementaryInsurerDescription text NULL,
                      DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax decimal(18,2) NULL,
                      DeathCapitalAccidentInsuranceSupplementaryFactorOverMax decimal(18,2) NULL,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax decimal(18,2) NULL,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax decimal(18,2) NULL,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax decimal(18,2) NULL,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax decimal(18,2) NULL,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax decimal(18,2) NULL,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax decimal(18,2) NULL,
                      DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary INTEGER NULL,
                      DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax decimal(18,2) NULL,
                      DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax decimal(18,2) NULL,
                      EmploymentId INTEGER NOT NULL,
                      AccidentInsuranceDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (AccidentInsuranceDetailsId) REFERENCES AccidentInsuranceDetails (Id) ON DELETE CASCADE,
                      FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE
                );

                 -- Migrate data
                INSERT INTO AccidentInsurance 
                (
					  Id,
                      HasAccidentInsurance,
                      AccidentInsuranceInsuredSalary,
                      AccidentInsuranceInsurerDescription,
                      HasAccidentInsuranceSupplementary,
                      AccidentInsuranceSupplementaryInsuredSalary,
                      AccidentInsuranceSupplementaryInsurerDescription,
                      DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax,
                      DeathCapitalAccidentInsuranceSupplementaryFactorOverMax,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax,
                      DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary,
                      DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax,
                      DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax,
                      EmploymentId,
                      AccidentInsuranceDetailsId
                )
                SELECT
                      Id,
                      HasAccidentInsurance,
                      AccidentInsuranceInsuredSalary,
                      AccidentInsuranceInsurerDescription,
                      HasAccidentInsuranceSupplementary,
                      AccidentInsuranceSupplementaryInsuredSalary,
                      AccidentInsuranceSupplementaryInsurerDescription,
                      DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax,
                      DeathCapitalAccidentInsuranceSupplementaryFactorOverMax,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax,
                      SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax,
                      DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax,
                      DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax,
                      null, --DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary
                      null, --DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax
                      null, --DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax
                      EmploymentId,
                      AccidentInsuranceDetailsId
                FROM AccidentInsuranceOld;

                -- Remove old table
                    DROP TABLE IF EXISTS AccidentInsuranceOld;     
 
                ";
                // All statements run through this one call, and the row count is not used. Because
                // Ids are copied, the AUTOINCREMENT counter of the new table rises to the largest
                // copied Id.
                dbCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downs the specified command factory.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Every call ends in NotSupportedException and runs no SQL. The three added columns
            // stay in the table.
            throw new NotSupportedException();
        }
    }
}
