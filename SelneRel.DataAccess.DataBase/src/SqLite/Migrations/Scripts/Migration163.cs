/*
 * Adds the BenefitingPartnerInTheEventOfDeath flag to LobPlan by rebuilding the table. The flag is
 * declared boolean NOT NULL with no default, and SQLite's ALTER TABLE ADD COLUMN rejects such a
 * column. Up takes one command from the factory and runs a single multi-statement SQL text in four
 * steps. It renames the live table aside, creates a table of the new shape under the old name,
 * copies every row with its Id and a literal 0 for the new flag, and then drops the renamed copy.
 * Down throws, so this change cannot be reversed through this class.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Script
    /// </summary>
    /// <seealso cref="IDbMigration" />
    [MigrationVersion(163)]
    internal class Migration163 : IDbMigration
    {
        /// <summary>
        /// Ups the specified command factory.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // WARNING - dont' forget to turn off PRAGMA foreign_keys !
            using (DbCommand dbCmd = commandFactory.CreateCommand())
            {
                // The steps must stay in this order. The rename frees the name LobPlan for the
                // CREATE, the copy reads LobPlanOld and so must come before the drop, and the drop
                // comes last. The INSERT and SELECT lists pair columns by position, not by name,
                // so the literal 0 must stay in the slot of BenefitingPartnerInTheEventOfDeath.
                // For example, an old row with Id 7 comes back as Id 7 with the flag 0. A NULL
                // there would break the NOT NULL rule and fail the whole INSERT.
                dbCmd.CommandText =
                @"

                ------------------------------------------------------------------------------------------------------------
                ----- Lob plan : add new field BenefitingPartnerInTheEventOfDeath
                ------------------------------------------------------------------------------------------------------------

             -- Rename current table
                ALTER TABLE LobPlan  RENAME TO LobPlanOld;

                DROP TABLE IF EXISTS LobPlan;
                CREATE TABLE LobPlan(
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      LobPlanType INTEGER NOT NULL,
                      LobRegistrationType INTEGER NOT NULL,
                      Insurer text NULL,
                      InsuredSalaryRisk decimal(18,2) NULL,
                      InsuredSalaryAge decimal(18,2) NULL,
                      ReportingDate datetime NOT NULL,
                      ExistingCapitalMandatory decimal(18,2) NOT NULL,
                      ExistingCapitalSupplementary decimal(18,2) NOT NULL,
                      WithdrawalMaximum decimal(18,2) NULL,
                      PurchaseMaximum decimal(18,2) NULL,
                      RetirementAge INTEGER NULL,
                      DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                      DisabilityPensionAccidentTotal decimal(18,2) NULL,
                      DisabilityPensionAccidentMandatory decimal(18,2) NULL,
                      DisabilityChildrenPensionAccidentTotal decimal(18,2) NULL,
                      DisabilityChildrenPensionAccidentMandatory decimal(18,2) NULL,
                      SurvivorsPensionAccidentTotal decimal(18,2) NULL,
                      SurvivorsPensionAccidentMandatory decimal(18,2) NULL,
                      OrphansPensionAccidentTotal decimal(18,2) NULL,
                      OrphansPensionAccidentMandatory decimal(18,2) NULL,
                      DeathCapitalAccidentTotal decimal(18,2) NULL,
                      DisabilityPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityPensionIllnessMandatory decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessMandatory decimal(18,2) NULL,
                      SurvivorsPensionIllnessTotal decimal(18,2) NULL,
                      SurvivorsPensionIllnessMandatory decimal(18,2) NULL,
                      OrphansPensionIllnessTotal decimal(18,2) NULL,
                      OrphansPensionIllnessMandatory decimal(18,2) NULL,
                      DeathCapitalIllnessTotal decimal(18,2) NULL,
                      HasPremiumWaiver boolean NULL,
                      PurchaseInvestementOfDivorce decimal(18,2) NULL,
                      PensionConversionRateMandatoryAtRegularRetirement decimal(18,2) NULL,
                      PensionConversionRateSupplementaryAtRegularRetirement decimal(18,2) NULL,
                      PensionConversionRateMandatoryAtSpecifiedRetirementAge decimal(18,2) NULL,
                      PensionConversionRateSupplementaryAtSpecifiedRetirementAge decimal(18,2) NULL,
                      BenefitingPartnerInTheEventOfDeath boolean NOT NULL,
                      LobDetailsId INTEGER NOT NULL,
                      EmploymentId INTEGER NOT NULL,
                      FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE,
                      FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                );

                 -- Migrate data
                INSERT INTO LobPlan 
                (
					  Id,
                      LobPlanType,
                      LobRegistrationType,
                      Insurer,
                      InsuredSalaryRisk,
                      InsuredSalaryAge,
                      ReportingDate,
                      ExistingCapitalMandatory,
                      ExistingCapitalSupplementary,
                      WithdrawalMaximum,
                      PurchaseMaximum,
                      RetirementAge,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionAccidentTotal,
                      DisabilityPensionAccidentMandatory,
                      DisabilityChildrenPensionAccidentTotal,
                      DisabilityChildrenPensionAccidentMandatory,
                      SurvivorsPensionAccidentTotal,
                      SurvivorsPensionAccidentMandatory,
                      OrphansPensionAccidentTotal,
                      OrphansPensionAccidentMandatory,
                      DeathCapitalAccidentTotal,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllnessTotal,
                      HasPremiumWaiver,
                      PurchaseInvestementOfDivorce,
                      PensionConversionRateMandatoryAtRegularRetirement,
                      PensionConversionRateSupplementaryAtRegularRetirement,
                      PensionConversionRateMandatoryAtSpecifiedRetirementAge,
                      PensionConversionRateSupplementaryAtSpecifiedRetirementAge,
                      BenefitingPartnerInTheEventOfDeath,
                      LobDetailsId,
                      EmploymentId
                )
                SELECT
                    Id,
                      LobPlanType,
                      LobRegistrationType,
                      Insurer,
                      InsuredSalaryRisk,
                      InsuredSalaryAge,
                      ReportingDate,
                      ExistingCapitalMandatory,
                      ExistingCapitalSupplementary,
                      WithdrawalMaximum,
                      PurchaseMaximum,
                      RetirementAge,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityPensionAccidentTotal,
                      DisabilityPensionAccidentMandatory,
                      DisabilityChildrenPensionAccidentTotal,
                      DisabilityChildrenPensionAccidentMandatory,
                      SurvivorsPensionAccidentTotal,
                      SurvivorsPensionAccidentMandatory,
                      OrphansPensionAccidentTotal,
                      OrphansPensionAccidentMandatory,
                      DeathCapitalAccidentTotal,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllnessTotal,
                      HasPremiumWaiver,
                      PurchaseInvestementOfDivorce,
                      PensionConversionRateMandatoryAtRegularRetirement,
                      PensionConversionRateSupplementaryAtRegularRetirement,
                      PensionConversionRateMandatoryAtSpecifiedRetirementAge,
                      PensionConversionRateSupplementaryAtSpecifiedRetirementAge,
                      0, --BenefitingPartnerInTheEventOfDeath
                      LobDetailsId,
                      EmploymentId
                FROM LobPlanOld;

                -- Remove old table
                    DROP TABLE IF EXISTS LobPlanOld;     
 
                ";
                // All statements in the text run through this one call, and the returned row count
                // is not used. Copying explicit Ids keeps the keys that other rows may hold.
                // Because the new Id column is AUTOINCREMENT, SQLite raises its counter to the
                // largest copied Id, so later inserts continue past it. When foreign keys are
                // enforced, SQLite deletes a table's rows before a DROP TABLE. That delete fires
                // the ON DELETE actions of any table whose foreign key points at the dropped
                // table.
                dbCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downs the specified command factory.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Every call ends in NotSupportedException and runs no SQL. The rebuilt LobPlan and
            // its new column stay in place.
            throw new NotSupportedException();
        }
    }
}
