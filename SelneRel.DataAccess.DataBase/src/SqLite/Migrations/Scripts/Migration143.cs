/*
 * Rebuilds the SQLite LobPlan table into a new column layout while keeping its rows. Up sends one
 * multi-statement script through a single command. The script renames the table to LobPlanOld,
 * creates a fresh LobPlan, copies every row across and then drops the old copy. The former
 * InsuredSalary value is written into both InsuredSalaryRisk and InsuredSalaryAge, and the two new
 * PensionConversionRate columns start out null. Any old column that the SELECT does not read is
 * lost together with LobPlanOld. Down always throws, so this step cannot be undone through this
 * class.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The attribute carries version 143. Migration144's copy step reads InsuredSalaryRisk,
    /// InsuredSalaryAge and both PensionConversionRate columns from LobPlan, so that step only
    /// works once the layout built here is in place.
    /// </summary>
    [MigrationVersion(143)]
    class Migration143 : IDbMigration
    {
        /// <summary>
        /// Does the whole rebuild with one ExecuteNonQuery call on one command from commandFactory,
        /// and makes no other use of the factory. The script reads and writes only LobPlan and
        /// LobPlanOld, but the new table's foreign keys name Employment and LobDetails, so those
        /// tables belong to the same schema.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command once the script has finished or thrown, so no
            // command is left open after Up returns.
            using (var command = commandFactory.CreateCommand())
            {
                // Keep the statements in this order. The rename frees the name LobPlan for CREATE
                // TABLE, the INSERT reads from LobPlanOld and must follow both, and DROP may only
                // come after the rows are copied. The INSERT and SELECT lists pair up by position,
                // not by name, so a column added to one list must go at the same place in the
                // other. Id is copied explicitly, so every row keeps its key value. Example: an
                // old row with InsuredSalary 85000.00 gets InsuredSalaryRisk 85000.00,
                // InsuredSalaryAge 85000.00 and null in both PensionConversionRate columns.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> LobPlan: Split insuredSalary -> insuredSalaryAge/insuredSalaryRisk
                    --              + PensionConversionRateMandatory
                    --              + PensionConversionRateSupplementary
                    --              - IsCoordinationDeductionLaw
                    --              - CoordinationDeduction
                    --              - DeathCapitalAccidentMandatory
                    --              - DeathCapitalIllnessMandatory
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE LobPlan  RENAME TO LobPlanOld;

                    -- Create new table with correct structure
					CREATE TABLE LobPlan ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          Description text NULL,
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
                          RetirementCapitalMandatoryWithoutInterests decimal(18,2) NULL,
                          RetirementCapitalMandatoryWithInterests decimal(18,2) NULL,
                          RetirementCapitalTotalWithoutInterests decimal(18,2) NULL,
                          RetirementCapitalTotalWithInterests decimal(18,2) NULL,
                          RetirementPensionMandatoryWithoutInterests decimal(18,2) NULL,
                          RetirementPensionMandatoryWithInterests decimal(18,2) NULL,
                          RetirementPensionTotalWithoutInterests decimal(18,2) NULL,
                          RetirementPensionTotalWithInterests decimal(18,2) NULL,
                          RetirementChildrenPensionMandatoryWithoutInterests decimal(18,2) NULL,
                          RetirementChildrenPensionMandatoryWithInterests decimal(18,2) NULL,
                          RetirementChildrenPensionTotalWithoutInterests decimal(18,2) NULL,
                          RetirementChildrenPensionTotalWithInterests decimal(18,2) NULL,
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
                          PensionConversionRateMandatory decimal(18,2) NULL,
                          PensionConversionRateSupplementary decimal(18,2) NULL,
                          LobDetailsId INTEGER NOT NULL,
                          EmploymentId INTEGER NOT NULL,
                          PurchaseInvestementOfDivorce decimal(18,2) NULL,
                          FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE,
                          FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                        );

                    -- Migrate data
                    INSERT INTO LobPlan 
                    (
					      Id,
                          Description,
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
                          RetirementCapitalMandatoryWithoutInterests,
                          RetirementCapitalMandatoryWithInterests,
                          RetirementCapitalTotalWithoutInterests,
                          RetirementCapitalTotalWithInterests,
                          RetirementPensionMandatoryWithoutInterests,
                          RetirementPensionMandatoryWithInterests,
                          RetirementPensionTotalWithoutInterests,
                          RetirementPensionTotalWithInterests,
                          RetirementChildrenPensionMandatoryWithoutInterests,
                          RetirementChildrenPensionMandatoryWithInterests,
                          RetirementChildrenPensionTotalWithoutInterests,
                          RetirementChildrenPensionTotalWithInterests,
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
                          PensionConversionRateMandatory,
                          PensionConversionRateSupplementary,
                          LobDetailsId,
                          EmploymentId,
                          PurchaseInvestementOfDivorce
                    )
                    SELECT
                          Id,
                          Description,
                          LobPlanType,
                          LobRegistrationType,
                          Insurer,
                          InsuredSalary, -- from insured salary InsuredSalaryRisk
                          InsuredSalary, -- from insured salaryInsuredSalaryAge
                          ReportingDate,
                          ExistingCapitalMandatory,
                          ExistingCapitalSupplementary,
                          WithdrawalMaximum,
                          PurchaseMaximum,
                          RetirementAge,
                          RetirementCapitalMandatoryWithoutInterests,
                          RetirementCapitalMandatoryWithInterests,
                          RetirementCapitalTotalWithoutInterests,
                          RetirementCapitalTotalWithInterests,
                          RetirementPensionMandatoryWithoutInterests,
                          RetirementPensionMandatoryWithInterests,
                          RetirementPensionTotalWithoutInterests,
                          RetirementPensionTotalWithInterests,
                          RetirementChildrenPensionMandatoryWithoutInterests,
                          RetirementChildrenPensionMandatoryWithInterests,
                          RetirementChildrenPensionTotalWithoutInterests,
                          RetirementChildrenPensionTotalWithInterests,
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
                          null, -- PensionConversionRateMandatory,
                          null, -- PensionConversionRateSupplementary,
                          LobDetailsId,
                          EmploymentId,
                          PurchaseInvestementOfDivorce
                    FROM LobPlanOld;

                    DROP TABLE IF EXISTS LobPlanOld;             

                    ";
                // The INSERT fails if an old row holds null in a column that the new table
                // declares NOT NULL, such as ReportingDate, ExistingCapitalMandatory,
                // ExistingCapitalSupplementary, LobDetailsId or EmploymentId. SQLite gives
                // decimal(18,2) numeric affinity and does not enforce the precision, so copied
                // amounts are stored as they were and are not rounded to two places.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Always throws NotSupportedException. A caller asking to undo version 143 gets an
        /// exception, not the earlier LobPlan layout with a single InsuredSalary column.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Up keeps no copy of LobPlanOld or of the columns it discards, so Down has no data to
            // rebuild the old table from.
            throw new NotSupportedException();
        }
    }
}
