/*
 * Rebuilds two SQLite tables so their column definitions change while their rows survive: LobPlan
 * gets a nullable HasPremiumWaiver column filled from the old PremiumWaiver values, and
 * SavingContribution gets a nullable From column. Both tables go through the same four steps in
 * one script. The live table is renamed aside, a new table is created under the original name,
 * every row is copied across with its Id, and the renamed copy is dropped. Up sends the whole
 * script as a single command, while Down refuses to run, so this change only goes forward.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The attribute ties this class to version 146. The class holds no state of its own, so each
    /// call to Up works only through the command factory passed to it.
    /// </summary>
    [MigrationVersion(146)]
    internal class Migration146 : IDbMigration
    {
        /// <summary>
        /// Up rebuilds the tables because SQLite's ALTER TABLE cannot change a column's NULL or NOT
        /// NULL constraint in place, so a new definition needs a new table and a copy. The INSERT
        /// column list and the SELECT list pair up by position, not by name. That pairing is how
        /// the old PremiumWaiver value lands in HasPremiumWaiver. Adding or moving a column in only
        /// one of the two lists would shift values into the wrong columns or make the statement
        /// fail.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command once the script has run, and also when
            // ExecuteNonQuery throws, so the command is released whichever way Up ends.
            using (var command = commandFactory.CreateCommand())
            {
                // In this verbatim C# string a doubled quote becomes a single one, so the SQL sees
                // "From" in double quotes, and that quoting lets the column share its name with
                // the FROM keyword. Copying Id explicitly keeps each row's key unchanged, and with
                // AUTOINCREMENT SQLite then hands out new keys above the largest copied Id. Each
                // DROP comes after its INSERT ... SELECT, so the old rows still exist while they
                // are read; dropping first would leave nothing to copy.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- LobPlan: PremiumWaiver -> HasPremiumWaiver (nullable)
                    -- SavingContribution: From nullable
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE LobPlan  RENAME TO LobPlanOld;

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
                      HasPremiumWaiver boolean NULL,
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
                      HasPremiumWaiver,
                      LobDetailsId,
                      EmploymentId,
                      PurchaseInvestementOfDivorce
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
                      PremiumWaiver,  -- HasPeremiumWaiver
                      LobDetailsId,
                      EmploymentId,
                      PurchaseInvestementOfDivorce
                    FROM LobPlanOld;

                DROP TABLE IF EXISTS LobPlanOld;   



                ALTER TABLE SavingContribution  RENAME TO SavingContributionOld;

                -- Create new table with correct structure
                CREATE TABLE SavingContribution ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      ""From"" INTEGER NULL,
                      IsSpecialRateAfterRegularRetirement boolean NOT NULL,
                      MandatoryPart decimal(18,2) NOT NULL,
                      SupplementaryPart decimal(18,2) NOT NULL,
                      LobPlanDefinitionId INTEGER NOT NULL,
                      FOREIGN KEY (LobPlanDefinitionId) REFERENCES LobPlanDefinition (Id) ON DELETE CASCADE
                    );

                -- Migrate data
                INSERT INTO SavingContribution 
                (
					Id,
                    ""From"",
                    IsSpecialRateAfterRegularRetirement,
                    MandatoryPart,
                    SupplementaryPart,
                    LobPlanDefinitionId
                )
                SELECT
                    Id,
                    ""From"",
                    IsSpecialRateAfterRegularRetirement,
                    MandatoryPart,
                    SupplementaryPart,
                    LobPlanDefinitionId
                FROM SavingContributionOld;

                DROP TABLE IF EXISTS SavingContributionOld;   

                ";
                // The entire script, several semicolon-separated statements, goes out as one
                // command text, and the order matters. For LobPlan the steps run rename, create,
                // insert, drop, and then the same four follow for SavingContribution. Nothing in
                // Up catches exceptions, so a failure raised by this call passes straight out to
                // whoever invoked the migration.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Down is the reverse step of the interface, and here it makes no schema change: nothing
        /// recreates the PremiumWaiver column or the earlier SavingContribution definition.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Any attempt to undo this migration through this class ends with
            // NotSupportedException, so a database that has run Up keeps the new table layout.
            throw new NotSupportedException();
        }
    }
}
