/*
 * Removes the column DrawingRetirementBenefitsFinalDesiredRate from the SQLite table LobPlan by
 * rebuilding the table without it. SQLite has no simple way to drop this column in place, so the
 * script renames LobPlan to LobPlanOld, creates LobPlan with every other column, copies the kept
 * columns across and drops LobPlanOld. The column is removed simply by leaving it out of the
 * CREATE, INSERT and SELECT lists, so its stored values are discarded. Up runs the script in one
 * command, and Down throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

/// <summary>
/// The attribute gives this migration the version number 171, which follows the 170 on the previous
/// script.
/// </summary>
[MigrationVersion(171)]
internal class Migration171 : IDbMigration
{
    /// <summary>
    /// Creates a single command, puts the rename, create, copy and drop statements into it, and
    /// runs them all in one call; nothing is returned or read back.
    /// </summary>
    public void Up(ICommandFactory commandFactory)
    {
        // Disposal through using releases the command once Up finishes, whether the script
        // succeeds or throws.
        using var command = commandFactory.CreateCommand();
        command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- delete Column DrawingRetirementBenefitsFinalDesiredRate
                    --------------------------------------------------------------------------------------------------------
                    
             -- Rename current table
                    ALTER TABLE LobPlan RENAME TO LobPlanOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobPlan ( 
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
                      RetirementFinalDesiredAge INTEGER NULL,
                      RetirementFirstDesiredAge INTEGER NULL,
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
                      PensionConversionRateMandatoryAtFirstDesiredRetirementAge decimal(18,2) NULL,
                      PensionConversionRateSupplementaryAtFirstDesiredRetirementAge decimal(18,2) NULL,
                      PensionConversionRateMandatoryAtFinalDesiredRetirementAge decimal(18,2) NULL,
                      PensionConversionRateSupplementaryAtFinalDesiredRetirementAge decimal(18,2) NULL,
                      DrawingRetirementBenefitsFirstDesiredRate decimal(18,2) NULL,
                      BenefitingPartnerInTheEventOfDeath boolean NOT NULL,
                      LobDetailsId INTEGER NOT NULL,
                      EmploymentId INTEGER NOT NULL,
                      FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE,
                      FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                    );
                

                    -- Migrate data
                    INSERT INTO LobPlan ( 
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
                      RetirementFinalDesiredAge,
                      RetirementFirstDesiredAge,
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
                      PensionConversionRateMandatoryAtFirstDesiredRetirementAge,
                      PensionConversionRateSupplementaryAtFirstDesiredRetirementAge,
                      PensionConversionRateMandatoryAtFinalDesiredRetirementAge,
                      PensionConversionRateSupplementaryAtFinalDesiredRetirementAge,
                      DrawingRetirementBenefitsFirstDesiredRate,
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
                      RetirementFinalDesiredAge,
                      RetirementFirstDesiredAge,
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
                      PensionConversionRateMandatoryAtFirstDesiredRetirementAge,
                      PensionConversionRateSupplementaryAtFirstDesiredRetirementAge,
                      PensionConversionRateMandatoryAtFinalDesiredRetirementAge,
                      PensionConversionRateSupplementaryAtFinalDesiredRetirementAge,
                      DrawingRetirementBenefitsFirstDesiredRate,
                      BenefitingPartnerInTheEventOfDeath,
                      LobDetailsId,
                      EmploymentId
                    FROM LobPlanOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanOld;
                ";
        // Sends the whole script in one call; the schema change happens only as a side effect of
        // this call.
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// This migration cannot be undone in code, because the dropped column's data no longer exists
    /// after Up.
    /// </summary>
    public void Down(ICommandFactory commandFactory)
    {
        // Always throws, so any rollback past version 171 stops here.
        throw new System.NotSupportedException();
    }
}
