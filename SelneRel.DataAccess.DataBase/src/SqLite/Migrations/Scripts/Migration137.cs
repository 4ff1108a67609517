/*
 * Rebuilds two SQLite tables, LobPlan and LobPlanDefinition, to change their columns as migration
 * step 137. Up sends one SQL script. For each table in turn, the script renames the existing table
 * to a name ending in Old, creates a new table with the new column set, copies every row across
 * using explicit column lists, and drops the old table. In LobPlan the old waiting-period columns
 * and GrossSalary are not copied, and the waiting-period column that remains starts out null for
 * every row. In LobPlanDefinition the waiting-period value moves into a column with a corrected
 * spelling.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The class has no version field of its own; 137 is given only through this attribute, and the
    /// class name repeats the same number.
    /// </summary>
    [MigrationVersion(137)]
    class Migration137 : IDbMigration
    {
        /// <summary>
        /// Up keeps no state; its only inputs are the factory and the current contents of the two
        /// tables. The SQL sets several preconditions. LobPlan must have every column named in its
        /// SELECT list. LobPlanDefinition must still have the misspelled
        /// DisablityPensionWaitingPeriodInDays column. Neither LobPlanOld nor LobPlanDefinitionOld
        /// may exist yet, or the RENAME TO steps fail. If Up runs on a database it has already
        /// migrated, the LobPlan part succeeds again, because every column it selects exists in the
        /// new table. It then fails at the LobPlanDefinition copy, because the misspelled source
        /// column is gone.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command after the script has run, and also when
            // ExecuteNonQuery throws.
            using (var command = commandFactory.CreateCommand())
            {
                // The script never alters a column in place; it only renames whole tables, creates
                // them, copies rows and drops tables, so the new column set comes entirely from
                // the CREATE TABLE text. Each INSERT column list and its SELECT list pair up by
                // position, not by name. Both lists must keep the same length and order, or values
                // land in the wrong columns without any error. Ids are copied explicitly, so
                // LobPlanDefinition.LobPlanId values and the EmploymentId and LobDetailsId keys in
                // LobPlan still point at the same rows after the rebuild.
                command.CommandText =
                @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Rename column LobPlan.DisabilityPensionAccidentWaitingPeriodInDays            -> LobPlan.DisabilityPensionWaitingPeriodInDays
                    -- -> Drop   column LobPlan.DisabilityChildrenPensionAccidentWaitingPeriodInDays 
                    -- -> Drop   column LobPlan.DisabilityPensionIllnessWaitingPeriodInDays
                    -- -> Drop   column LobPlan.DisabilityChildrenPensionIllnessWaitingPeriodInDays 
                    -- -> Drop   column LobPlan.GrossSalary
                    -- -> Rename column LobPlanDefinition.DisablityPensionWaitingPeriodInDays           -> LobPlanDefintion.DisabilityPensionWaitingPeriodInDays
                    --------------------------------------------------------------------------------------------------------

                    ALTER TABLE LobPlan  RENAME TO LobPlanOld;

                    CREATE TABLE LobPlan ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      LobPlanType INTEGER NOT NULL,
                      LobRegistrationType INTEGER NOT NULL,
                      Insurer text NULL,
                      InsuredSalary decimal(18,2) NULL,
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
                      DeathCapitalAccident decimal(18,2) NULL,
                      DisabilityPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityPensionIllnessMandatory decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessMandatory decimal(18,2) NULL,
                      SurvivorsPensionIllnessTotal decimal(18,2) NULL,
                      SurvivorsPensionIllnessMandatory decimal(18,2) NULL,
                      OrphansPensionIllnessTotal decimal(18,2) NULL,
                      OrphansPensionIllnessMandatory decimal(18,2) NULL,
                      DeathCapitalIllness decimal(18,2) NULL,
                      IsCoordinationDeductionLaw boolean NOT NULL,
                      CoordinationDeduction decimal(18,2) NULL,
                      LobDetailsId INTEGER NOT NULL,
                      EmploymentId INTEGER NOT NULL,
                      PurchaseInvestementOfDivorce decimal(18,2) NULL,
                      FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE,
                      FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                    );

                    INSERT INTO LobPlan 
                    (
                      Id,
                      Description,
                      LobPlanType,
                      LobRegistrationType,
                      Insurer,
                      InsuredSalary,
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
                      DeathCapitalAccident,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllness,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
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
                      InsuredSalary,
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
                      null,  -- reset
                      DisabilityPensionAccidentTotal,
                      DisabilityPensionAccidentMandatory,
                      DisabilityChildrenPensionAccidentTotal,
                      DisabilityChildrenPensionAccidentMandatory,
                      SurvivorsPensionAccidentTotal,
                      SurvivorsPensionAccidentMandatory,
                      OrphansPensionAccidentTotal,
                      OrphansPensionAccidentMandatory,
                      DeathCapitalAccident,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllness,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      LobDetailsId,
                      EmploymentId,
                      PurchaseInvestementOfDivorce
                    FROM LobPlanOld;

                    DROP TABLE IF EXISTS LobPlanOld;             






                    ALTER TABLE LobPlanDefinition  RENAME TO LobPlanDefinitionOld;

                    CREATE TABLE LobPlanDefinition ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      IsCoordinationDeductionLaw boolean NOT NULL,
                      CoordinationDeduction decimal(18,2) NULL,
                      SalaryDefinitionTypeAge INTEGER NOT NULL,
                      SalaryDefinitionAge decimal(18,2) NULL,
                      SalaryDefinitionTypeRisk INTEGER NOT NULL,
                      SalaryDefinitionRisk decimal(18,2) NULL,
                      InterestRateMandatory decimal(18,2) NULL,
                      InterestRateSupplementary decimal(18,2) NULL,
                      ConversionRateMandatory decimal(18,2) NULL,
                      ConversionRateSupplementary decimal(18,2) NULL,
                      DisabilityPensionBenefitBase INTEGER NOT NULL,
                      DisabilityPensionRateIllness decimal(18,2) NULL,
                      DisabilityPensionRateAccident decimal(18,2) NOT NULL,
                      DisabilityPensionWaitingPeriodInDays INTEGER NOT NULL,
                      DisabilityChildrenPensionBenefitBase INTEGER NOT NULL,
                      DisabilityChildrenPensionRateIllness decimal(18,2) NULL,
                      DisabilityChildrenPensionRateAccident decimal(18,2) NOT NULL,
                      SurvivorsPensionBenefitBase INTEGER NOT NULL,
                      SurvivorsPensionRateIllness decimal(18,2) NULL,
                      SurvivorsPensionRateAccident decimal(18,2) NOT NULL,
                      OrphansPensionBenefitBase INTEGER NOT NULL,
                      OrphansPensionRateIllness decimal(18,2) NULL,
                      OrphansPensionRateAccident decimal(18,2) NOT NULL,
                      DeathCapitalBase INTEGER NOT NULL,
                      DeathCapitalRateIllness decimal(18,2) NULL,
                      DeathCapitalRateAccident decimal(18,2) NOT NULL,
                      HasPremiumWaiver boolean NOT NULL,
                      PremiumWaiverWaitingPeriod INTEGER NOT NULL,
                      HasRiskLaw boolean NOT NULL,
                      IsConversionRateLaw boolean NOT NULL,
                      IsInterestRateLaw boolean NOT NULL,
                      LobPlanId INTEGER NOT NULL,
                      FOREIGN KEY (LobPlanId) REFERENCES LobPlan (Id) ON DELETE CASCADE
                    );

                    INSERT INTO LobPlanDefinition 
                    (
                      Id,
                      Description,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      SalaryDefinitionTypeAge,
                      SalaryDefinitionAge,
                      SalaryDefinitionTypeRisk,
                      SalaryDefinitionRisk,
                      InterestRateMandatory,
                      InterestRateSupplementary,
                      ConversionRateMandatory,
                      ConversionRateSupplementary,
                      DisabilityPensionBenefitBase,
                      DisabilityPensionRateIllness,
                      DisabilityPensionRateAccident,
                      DisabilityPensionWaitingPeriodInDays,
                      DisabilityChildrenPensionBenefitBase,
                      DisabilityChildrenPensionRateIllness,
                      DisabilityChildrenPensionRateAccident,
                      SurvivorsPensionBenefitBase,
                      SurvivorsPensionRateIllness,
                      SurvivorsPensionRateAccident,
                      OrphansPensionBenefitBase,
                      OrphansPensionRateIllness,
                      OrphansPensionRateAccident,
                      DeathCapitalBase,
                      DeathCapitalRateIllness,
                      DeathCapitalRateAccident,
                      HasPremiumWaiver,
                      PremiumWaiverWaitingPeriod,
                      HasRiskLaw,
                      IsConversionRateLaw,
                      IsInterestRateLaw,
                      LobPlanId
                    )
                    SELECT
                      Id,
                      Description,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      SalaryDefinitionTypeAge,
                      SalaryDefinitionAge,
                      SalaryDefinitionTypeRisk,
                      SalaryDefinitionRisk,
                      InterestRateMandatory,
                      InterestRateSupplementary,
                      ConversionRateMandatory,
                      ConversionRateSupplementary,
                      DisabilityPensionBenefitBase,
                      DisabilityPensionRateIllness,
                      DisabilityPensionRateAccident,
                      DisablityPensionWaitingPeriodInDays, -- rename: DisabilityPensionWaitingPeriodInDays
                      DisabilityChildrenPensionBenefitBase,
                      DisabilityChildrenPensionRateIllness,
                      DisabilityChildrenPensionRateAccident,
                      SurvivorsPensionBenefitBase,
                      SurvivorsPensionRateIllness,
                      SurvivorsPensionRateAccident,
                      OrphansPensionBenefitBase,
                      OrphansPensionRateIllness,
                      OrphansPensionRateAccident,
                      DeathCapitalBase,
                      DeathCapitalRateIllness,
                      DeathCapitalRateAccident,
                      HasPremiumWaiver,
                      PremiumWaiverWaitingPeriod,
                      HasRiskLaw,
                      IsConversionRateLaw,
                      IsInterestRateLaw,
                      LobPlanId
                    FROM LobPlanDefinitionOld;

                    DROP TABLE IF EXISTS LobPlanDefinitionOld;     


                ";
                // The whole script runs as one command, and the affected-row count is not used.
                // The two copies treat the waiting period differently. In LobPlan the SELECT
                // supplies a literal null, which the new nullable
                // DisabilityPensionWaitingPeriodInDays column accepts. For example, a row with
                // DisabilityPensionAccidentWaitingPeriodInDays 30 and GrossSalary 80000 comes out
                // with a null waiting period and no salary column. In LobPlanDefinition a value of
                // 720 in DisablityPensionWaitingPeriodInDays is copied unchanged into
                // DisabilityPensionWaitingPeriodInDays, which is NOT NULL, so any old row holding
                // null there makes that INSERT fail.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Down cannot undo this migration. Every call throws, and the values that Up discarded
        /// from LobPlan (the three dropped waiting-period columns, GrossSalary and the reset
        /// waiting period) are not kept anywhere it could restore them from.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // The exception is thrown before commandFactory is used, so no command is created and
            // the schema stays as Up left it.
            throw new System.NotSupportedException();
        }
    }
}
