/*
 * Runs one SQLite script from Up that makes three changes in order. First, LobPlan is rebuilt
 * without the ProjectedCapitalType column that Migration168 added. Next, ProvisionGeneralSettings
 * is rebuilt with a NOT NULL WithIntrest flag derived from each row's InflationRate. Finally,
 * Employment.FinalRetirementAge is filled from the matching LobPlan.RetirementFinalDesiredAge.
 * Both rebuilds use the rename, create, copy, drop sequence and keep Id values, so rows that
 * reference these tables still match. Down only throws.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 169 assumes LobPlan already has the layout Migration168 creates. Its copy reads
    /// RetirementFinalDesiredAge, RetirementFirstDesiredAge and the FirstDesired and FinalDesired
    /// columns by name, so on a schema without them the INSERT fails.
    /// </summary>
    [MigrationVersion(169)]
    internal class Migration169 : IDbMigration
    {
        /// <summary>
        /// Builds one command, assigns the whole script and runs it once. The Employment update is
        /// placed after the LobPlan copy on purpose. Between the rename and the INSERT, the new
        /// LobPlan is empty, so an update run there would match no employments and copy nothing.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // As in Migration168, the command comes from the factory and is disposed by the using
            // block whether or not execution succeeds. This class opens no connection or
            // transaction itself.
            using (var cmd = commandFactory.CreateCommand())
            {
                // The LobPlan copy lists every remaining column in both the INSERT and the SELECT,
                // in the same order. ProjectedCapitalType is left out of both, so the values
                // Migration168 stored there are discarded. ProvisionGeneralSettings is rebuilt
                // because WithIntrest is NOT NULL without a default, which ADD COLUMN would not
                // accept. Its value comes from InflationRate: 1.5 gives 1, while 0 or -0.5 give 0.
                // Because the string is interpolated, any brace added to this SQL would be read as
                // a C# hole.
                cmd.CommandText = $@"


                    --------------------------------------------------------------------------------------------------------
                    -- delete Column ProjectedCapitalType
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
                      DrawingRetirementBenefitsFinalDesiredRate decimal(18,2) NULL,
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
                      DrawingRetirementBenefitsFinalDesiredRate,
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
                      DrawingRetirementBenefitsFinalDesiredRate,
                      BenefitingPartnerInTheEventOfDeath,
                      LobDetailsId,
                      EmploymentId
                    FROM LobPlanOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanOld;


                ------------------------------------------------------------------------------------------------------------
                ----- Provision analysis general settings: New field: WithIntrest
                ------------------------------------------------------------------------------------------------------------


                 -- Rename current table
                ALTER TABLE ProvisionGeneralSettings  RENAME TO ProvisionGeneralSettingsOld;


				-- Create table
				DROP TABLE IF EXISTS ProvisionGeneralSettings;
			    CREATE TABLE ProvisionGeneralSettings(
			        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
			        InterestOnCapitalRate decimal(18, 2) NOT NULL,
			        InflationRate decimal(18, 2) NOT NULL,
			        WithAssets boolean NOT NULL,
			        WithOffers boolean NOT NULL,
			        WithSpouseBenefits boolean NOT NULL,
			        WithShortTermDisability boolean NOT NULL,
			        WithIncome boolean NOT NULL,
			        InclusiveTaxes boolean NOT NULL,
			        UseCapitalAsPension boolean NOT NULL,
			        GapCalculationTypeRetirement INTEGER NOT NULL,
			        GapCalculationRetirementUntilAge INTEGER NULL,
                    WithIntrest boolean NOT NULL,
			        ProvisionVariantId INTEGER NOT NULL,
			        FOREIGN KEY(ProvisionVariantId) REFERENCES ProvisionVariants(Id) ON DELETE CASCADE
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
			        UseCapitalAsPension,
			        GapCalculationTypeRetirement,
			        GapCalculationRetirementUntilAge,
                    WithIntrest,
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
			        InclusiveTaxes,
			        UseCapitalAsPension,
			        GapCalculationTypeRetirement,
			        GapCalculationRetirementUntilAge,
                    CASE WHEN InflationRate > 0 THEN 1 ELSE 0 END,
			        ProvisionVariantId
                FROM ProvisionGeneralSettingsOld;

                -- Remove old table
                DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;   



UPDATE Employment 
   SET FinalRetirementAge = (SELECT RetirementFinalDesiredAge
                    FROM LobPlan
                   WHERE LobPlan.EmploymentId=Employment.Id)
 WHERE Employment.Id IN (SELECT EmploymentId FROM LobPlan);


                ";
                // Runs every statement in sequence, including the closing UPDATE. That UPDATE's
                // WHERE clause restricts it to employments that have a LobPlan row. Without that
                // restriction, the scalar subquery would yield NULL for employments with no plan
                // and overwrite their FinalRetirementAge. For example, an employment whose plan
                // has RetirementFinalDesiredAge 64 gets 64, and one without a plan keeps its
                // current value. A plan with NULL there writes NULL. If an employment has several
                // plans, SQLite takes the first row the subquery yields, and no ORDER BY decides
                // which one that is.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Down cannot reverse this migration. ProjectedCapitalType and its values are not
        /// restored, and WithIntrest is not removed.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // The exception is raised before any SQL runs, so calling Down leaves the schema as Up
            // left it.
            throw new System.NotImplementedException();
        }
    }
}
