/*
 * Upgrades the SQLite LobPlan and LobPlanRetirementBenefits tables to a new layout by running a
 * single SQL script from Up. Each table is rebuilt the same way: it is renamed to a name ending in
 * Old, a new table is created under the original name, every row is copied across with explicit
 * column lists, and the Old copies are dropped at the end. During the copy, existing plans get
 * ProjectedCapitalType 1. RetirementAge and the SpecifiedRetirementAge conversion rates move into
 * their FinalDesired columns. The new FirstDesired and drawing-rate columns start as NULL. A
 * benefits type is derived from IsRegularRetirement. Down only throws.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 168 leaves LobPlan with RetirementFinalDesiredAge, RetirementFirstDesiredAge and the
    /// FirstDesired and FinalDesired conversion and drawing-rate columns. Migration169 selects
    /// those columns by name when it rebuilds LobPlan again, so its script fails on a database
    /// where this one has not run.
    /// </summary>
    [MigrationVersion(168)]
    internal class Migration168 : IDbMigration
    {
        /// <summary>
        /// Builds one command, gives it the whole script and runs it once. Inside the script, order
        /// matters: each RENAME must come before its CREATE because the new table reuses the
        /// original name, and each INSERT must run while its Old table still exists. In the
        /// benefits copy, IsRegularRetirement = 1 becomes type 1, and every other value becomes
        /// type 3, including 0 and NULL (NULL = 1 is not true, so the ELSE branch applies). Copied
        /// rows therefore never receive type 2.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command comes from the supplied factory, and this class opens no connection or
            // transaction of its own, so the script runs against whatever the factory's command is
            // bound to. The using block disposes the command even when ExecuteNonQuery throws
            // part-way through the script.
            using (var cmd = commandFactory.CreateCommand())
            {
                // LobPlan cannot simply be extended in place. ProjectedCapitalType is declared NOT
                // NULL without a default, and SQLite's ADD COLUMN rejects such a column, so the
                // table is recreated. Copying Id keeps every primary key, so
                // LobPlanRetirementBenefits.LobPlanId and the Employment and LobDetails links
                // still match after the swap. Values go to columns by position between the INSERT
                // list and the SELECT list. For example, the third SELECT item, the literal 1,
                // fills ProjectedCapitalType, and the thirteenth, RetirementAge, fills
                // RetirementFinalDesiredAge. Both lists must stay aligned when edited. The string
                // is also interpolated, so any brace added to the SQL would be read as a C# hole.
                cmd.CommandText = $@"

                    --------------------------------------------------------------------------------------------------------
                    -- new Column ProjectedCapitalType
                    -- rename Column RetirementAge To RetirementFinalDesiredAge
                    -- new Column RetirementFirstDesiredAge
                    -- new Column PensionConversionRateMandatoryAtFirstDesiredRetirementAge
                    -- new Column PensionConversionRateSupplementaryAtFirstDesiredRetirementAge
                    -- new Column DrawingRetirementBenefitsFirstDesiredRate
                    -- new Column DrawingRetirementBenefitsFinalDesiredRate
                    -- rename Column PensionConversionRateMandatoryAtSpecifiedRetirementAge To PensionConversionRateMandatoryAtFinalDesiredRetirementAge
                    -- rename Column PensionConversionRateSupplementaryAtSpecifiedRetirementAge To PensionConversionRateSupplementaryAtFinalDesiredRetirementAge
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE LobPlan RENAME TO LobPlanOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobPlan ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      LobPlanType INTEGER NOT NULL,
                      ProjectedCapitalType INTEGER NOT NULL,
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
                      ProjectedCapitalType,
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
                      1,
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
                      null,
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
                      null,
                      null,
                      PensionConversionRateMandatoryAtSpecifiedRetirementAge,
                      PensionConversionRateSupplementaryAtSpecifiedRetirementAge,
                      null,
                      null,
                      BenefitingPartnerInTheEventOfDeath,
                      LobDetailsId,
                      EmploymentId
                    FROM LobPlanOld;


                    -- Old table is dropped after LobPlanRetirementBenefits has been rebuilt






                    -- Rename current table
                    ALTER TABLE LobPlanRetirementBenefits RENAME TO LobPlanRetirementBenefitsOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobPlanRetirementBenefits ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          LobPlanRetirementBenefitsType INTEGER NOT NULL,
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
                          LobPlanId INTEGER NOT NULL,
                          FOREIGN KEY (LobPlanId) REFERENCES LobPlan (Id) ON DELETE CASCADE
                        );
                

                    -- Migrate data
                    INSERT INTO LobPlanRetirementBenefits ( 
                          Id,
                          LobPlanRetirementBenefitsType,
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
                          LobPlanId
                    )
                    SELECT 
                          Id,
                          CASE WHEN IsRegularRetirement = 1 THEN 1 ELSE 3 END,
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
                          LobPlanId
                    FROM LobPlanRetirementBenefitsOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanRetirementBenefitsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobPlanOld;
                ";
                // Executes the full script in one call, which relies on the command running each
                // semicolon-separated statement in turn. The two Old tables are dropped last,
                // benefits first. After LobPlan is renamed, SQLite's rename handling can leave the
                // old benefits table's foreign key pointing at LobPlanOld. Dropping LobPlanOld
                // before the benefits rows are copied could then cascade into those rows or be
                // refused. The new benefits table names LobPlan in its foreign key, so it points
                // at the rebuilt table.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Down cannot reverse this migration. Nothing restores RetirementAge, IsRegularRetirement
        /// or the SpecifiedRetirementAge columns.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // The exception is raised before any SQL runs, so a caller invoking Down gets the
            // error and the schema stays exactly as Up left it.
            throw new System.NotImplementedException();
        }
    }
}
