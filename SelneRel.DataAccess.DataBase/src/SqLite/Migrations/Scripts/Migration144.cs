/*
 * Rebuilds LobPlan once more, dropping the Description column and adding a PremiumWaiver flag that
 * every existing row receives as 0. As with the earlier LobPlan step, one command runs a script
 * that renames the table to LobPlanOld, creates the new layout, copies the rows through explicit
 * column lists and drops the old table. Migration145 creates this class and calls its Up before
 * running its own script, so this LobPlan rebuild runs again each time Migration145.Up runs. Down
 * always throws.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The attribute carries version 144. The SELECT reads InsuredSalaryRisk, InsuredSalaryAge and
    /// both PensionConversionRate columns, which the version 143 rebuild created. On a LobPlan
    /// table still in an earlier layout, SQLite rejects the INSERT with a no-such-column error.
    /// </summary>
    [MigrationVersion(144)]
    class Migration144 : IDbMigration
    {
        /// <summary>
        /// Migration145.Up also calls this method directly, passing its own commandFactory. Running
        /// it on a table already in the 144 layout still succeeds, because the SELECT reads neither
        /// Description nor PremiumWaiver. However, such a rerun writes 0 into PremiumWaiver on
        /// every row, replacing whatever value was stored.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command is disposed when the block ends. When called from Migration145, that
            // happens before Migration145 creates its own command, so the two scripts run one
            // after the other on separate commands.
            using (var command = commandFactory.CreateCommand())
            {
                // Description is removed by leaving it out of both the CREATE TABLE and the
                // SELECT, so its values disappear when LobPlanOld is dropped. PremiumWaiver is NOT
                // NULL and has no DEFAULT, so the literal 0 in the SELECT is what lets existing
                // rows meet the constraint. Any later INSERT into LobPlan must supply the flag
                // itself. SQLite has no separate boolean storage class, so the 0 is stored as an
                // integer. Example: a row with Id 7 and a Description keeps Id 7 and all its
                // amounts, loses the Description and gets PremiumWaiver 0.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Remove Description
                    --    Add PremiumWaiver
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
                              LobDetailsId INTEGER NOT NULL,
                              EmploymentId INTEGER NOT NULL,
                              PurchaseInvestementOfDivorce decimal(18,2) NULL,
                              PremiumWaiver boolean NOT NULL,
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
                              LobDetailsId,
                              EmploymentId,
                              PurchaseInvestementOfDivorce,
                              PremiumWaiver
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
                              LobDetailsId,
                              EmploymentId,
                              PurchaseInvestementOfDivorce,
                              0
                    FROM LobPlanOld;

                    DROP TABLE IF EXISTS LobPlanOld;             

                    ";
                // The rename, create, copy and drop run in the order written, and the INSERT and
                // SELECT lists must keep matching positions, as in the earlier LobPlan rebuild.
                // The copy fails if an old row holds null in a NOT NULL column such as
                // ReportingDate, LobDetailsId or EmploymentId. The foreign keys to Employment and
                // LobDetails are declared again unchanged, with ON DELETE CASCADE, so deleting an
                // employment or LobDetails row still removes its plans while SQLite's foreign key
                // enforcement is on.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so version 144 cannot be reverted through this
        /// class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Description values are gone once Up has dropped LobPlanOld, so no Down step could
            // restore them from the database.
            throw new NotSupportedException();
        }
    }
}
