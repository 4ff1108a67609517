/*
 * Splits the retirement benefit amounts out of LobPlan into a child table,
 * LobPlanRetirementBenefits, in one SQL script run by Up. The script renames LobPlan to LobPlanOld
 * and creates a new LobPlan without the benefit amount columns. The new LobPlan also has separate
 * conversion rates for regular retirement and for the specified retirement age. The script then
 * creates the child table and its index, copies plans and then benefits out of LobPlanOld, and
 * finally drops LobPlanOld. Each step relies on the state left by the one before, so the
 * statements only work in the order written. Down refuses to run, so the change is one-way.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Tags the class with schema version 152. The script expects the LobPlan layout from before
    /// this change. It reads the single PensionConversionRateMandatory and
    /// PensionConversionRateSupplementary columns and every Retirement* amount column from the
    /// renamed table, so the INSERT statements fail if any of them is missing.
    /// </summary>
    [MigrationVersion(152)]
    internal class Migration152 : IDbMigration
    {
        /// <summary>
        /// The order inside the script matters. The rename must come first so the new LobPlan can
        /// take the freed name. Plans are copied before benefits, so every LobPlanId written to
        /// LobPlanRetirementBenefits already exists in LobPlan when its row is inserted. LobPlanOld
        /// is dropped last because all three copy steps read from it. The DROP TABLE IF EXISTS
        /// LobPlan right after the rename finds nothing to drop in the normal case, since the
        /// rename has already taken the table away under that name.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command is obtained from the factory passed in. The using block disposes it
            // whether the script completes or throws partway through.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Plan Ids are copied explicitly, so each plan keeps its key and the benefit rows
                // can point at it by the same Id. Each old conversion rate goes into both the
                // regular and the specified-age column, so the two start equal. A plan with
                // LobRegistrationType 1 gets a benefits row with IsRegularRetirement 1. It gets a
                // second row with IsRegularRetirement 0 and the same amounts only if RetirementAge
                // is set. Example: type 1 with RetirementAge 64 gives two rows, type 1 with
                // RetirementAge NULL gives one, and any other type gives none, so its amounts
                // vanish with LobPlanOld.
                cmd.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- LobPlan: Move RetirementBenefits to LobPlanBenefits
                -----          And add benefits for regular retirement and also for specified retirement age
                ------------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE LobPlan  RENAME TO LobPlanOld;

                DROP TABLE IF EXISTS LobPlan;
                CREATE TABLE LobPlan(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    LobPlanType INTEGER NOT NULL,
                    LobRegistrationType INTEGER NOT NULL,
                    Insurer text NULL,
                    InsuredSalaryRisk decimal(18, 2) NULL,
                    InsuredSalaryAge decimal(18, 2) NULL,
                    ReportingDate datetime NOT NULL,
                    ExistingCapitalMandatory decimal(18, 2) NOT NULL,
                    ExistingCapitalSupplementary decimal(18, 2) NOT NULL,
                    WithdrawalMaximum decimal(18, 2) NULL,
                    PurchaseMaximum decimal(18, 2) NULL,
                    RetirementAge INTEGER NULL,
                    DisabilityPensionWaitingPeriodInDays INTEGER NULL,
                    DisabilityPensionAccidentTotal decimal(18, 2) NULL,
                    DisabilityPensionAccidentMandatory decimal(18, 2) NULL,
                    DisabilityChildrenPensionAccidentTotal decimal(18, 2) NULL,
                    DisabilityChildrenPensionAccidentMandatory decimal(18, 2) NULL,
                    SurvivorsPensionAccidentTotal decimal(18, 2) NULL,
                    SurvivorsPensionAccidentMandatory decimal(18, 2) NULL,
                    OrphansPensionAccidentTotal decimal(18, 2) NULL,
                    OrphansPensionAccidentMandatory decimal(18, 2) NULL,
                    DeathCapitalAccidentTotal decimal(18, 2) NULL,
                    DisabilityPensionIllnessTotal decimal(18, 2) NULL,
                    DisabilityPensionIllnessMandatory decimal(18, 2) NULL,
                    DisabilityChildrenPensionIllnessTotal decimal(18, 2) NULL,
                    DisabilityChildrenPensionIllnessMandatory decimal(18, 2) NULL,
                    SurvivorsPensionIllnessTotal decimal(18, 2) NULL,
                    SurvivorsPensionIllnessMandatory decimal(18, 2) NULL,
                    OrphansPensionIllnessTotal decimal(18, 2) NULL,
                    OrphansPensionIllnessMandatory decimal(18, 2) NULL,
                    DeathCapitalIllnessTotal decimal(18, 2) NULL,
                    PensionConversionRateMandatoryAtRegularRetirement decimal(18, 2) NULL,
                    PensionConversionRateSupplementaryAtRegularRetirement decimal(18, 2) NULL,
                    PensionConversionRateMandatoryAtSpecifiedRetirementAge decimal(18, 2) NULL,
                    PensionConversionRateSupplementaryAtSpecifiedRetirementAge decimal(18, 2) NULL,
                    HasPremiumWaiver boolean NULL,
                    PurchaseInvestementOfDivorce decimal(18, 2) NULL,
                    LobDetailsId INTEGER NOT NULL,
                    EmploymentId INTEGER NOT NULL,
                    FOREIGN KEY(EmploymentId) REFERENCES Employment(Id) ON DELETE CASCADE,
                    FOREIGN KEY(LobDetailsId) REFERENCES LobDetails(Id) ON DELETE CASCADE
                );

                -- Create new table
                DROP TABLE IF EXISTS LobPlanRetirementBenefits;
                CREATE TABLE LobPlanRetirementBenefits(
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    LobPlanId INTEGER NOT NULL,
                    IsRegularRetirement boolean NOT NULL,
                    RetirementCapitalMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementCapitalMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementCapitalTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementCapitalTotalWithInterests decimal(18, 2) NULL,
                    RetirementPensionMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementPensionMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementPensionTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementPensionTotalWithInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionMandatoryWithoutInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionMandatoryWithInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionTotalWithoutInterests decimal(18, 2) NULL,
                    RetirementChildrenPensionTotalWithInterests decimal(18, 2) NULL,
                    FOREIGN KEY(LobPlanId) REFERENCES LobPlan(Id) ON DELETE CASCADE
                );

                DROP INDEX IF EXISTS IX_FK_LobPlanRetirementBenefitsEntity_LobPlan;
                CREATE INDEX IX_FK_LobPlanRetirementBenefitsEntity_LobPlan ON LobPlanRetirementBenefits(LobPlanId);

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
                    PensionConversionRateMandatoryAtRegularRetirement,
                    PensionConversionRateSupplementaryAtRegularRetirement,
                    PensionConversionRateMandatoryAtSpecifiedRetirementAge,
                    PensionConversionRateSupplementaryAtSpecifiedRetirementAge,
                    HasPremiumWaiver,
                    PurchaseInvestementOfDivorce,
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
                    PensionConversionRateMandatory, -- PensionConversionRateMandatoryAtRegularRetirement,
                    PensionConversionRateSupplementary, -- PensionConversionRateSupplementaryAtRegularRetirement,
                    PensionConversionRateMandatory, -- PensionConversionRateMandatoryAtSpecifiedRetirementAge,
                    PensionConversionRateSupplementary, -- PensionConversionRateSupplementaryAtSpecifiedRetirementAge,
                    HasPremiumWaiver,
                    PurchaseInvestementOfDivorce,
                    LobDetailsId,
                    EmploymentId
                FROM LobPlanOld;

                -- Regular retirement
                INSERT INTO LobPlanRetirementBenefits 
                (
					-- Id, (primary key, auto increment)
                    LobPlanId,
                    IsRegularRetirement,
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
                    RetirementChildrenPensionTotalWithInterests
                )
                SELECT
                    -- Id (autoincrement),
                    Id, -- LobPlanId,
                    1, -- IsRegularRetirement,
                    RetirementCapitalMandatoryWithoutInterests,-- RetirementCapitalMandatoryWithoutInterests,
                    RetirementCapitalMandatoryWithInterests, -- RetirementCapitalMandatoryWithInterests,
                    RetirementCapitalTotalWithoutInterests, -- RetirementCapitalTotalWithoutInterests,
                    RetirementCapitalTotalWithInterests, -- RetirementCapitalTotalWithInterests,
                    RetirementPensionMandatoryWithoutInterests, -- RetirementPensionMandatoryWithoutInterests,
                    RetirementPensionMandatoryWithInterests, -- RetirementPensionMandatoryWithInterests,
                    RetirementPensionTotalWithoutInterests, -- RetirementPensionTotalWithoutInterests,
                    RetirementPensionTotalWithInterests, -- RetirementPensionTotalWithInterests,
                    RetirementChildrenPensionMandatoryWithoutInterests, -- RetirementChildrenPensionMandatoryWithoutInterests,
                    RetirementChildrenPensionMandatoryWithInterests, -- RetirementChildrenPensionMandatoryWithInterests,
                    RetirementChildrenPensionTotalWithoutInterests, -- RetirementChildrenPensionTotalWithoutInterests,
                    RetirementChildrenPensionTotalWithInterests -- RetirementChildrenPensionTotalWithInterests
                FROM LobPlanOld
                    where LobRegistrationType = 1; -- InsuranceCertificate

                -- specific retirement
                INSERT INTO LobPlanRetirementBenefits 
                (
					-- Id, (primary key, auto increment)
                    LobPlanId,
                    IsRegularRetirement,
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
                    RetirementChildrenPensionTotalWithInterests
                )
                SELECT
                    -- Id (autoincrement),
                    Id, -- LobPlanId,
                    0, -- IsRegularRetirement,
                    RetirementCapitalMandatoryWithoutInterests,-- RetirementCapitalMandatoryWithoutInterests,
                    RetirementCapitalMandatoryWithInterests, -- RetirementCapitalMandatoryWithInterests,
                    RetirementCapitalTotalWithoutInterests, -- RetirementCapitalTotalWithoutInterests,
                    RetirementCapitalTotalWithInterests, -- RetirementCapitalTotalWithInterests,
                    RetirementPensionMandatoryWithoutInterests, -- RetirementPensionMandatoryWithoutInterests,
                    RetirementPensionMandatoryWithInterests, -- RetirementPensionMandatoryWithInterests,
                    RetirementPensionTotalWithoutInterests, -- RetirementPensionTotalWithoutInterests,
                    RetirementPensionTotalWithInterests, -- RetirementPensionTotalWithInterests,
                    RetirementChildrenPensionMandatoryWithoutInterests, -- RetirementChildrenPensionMandatoryWithoutInterests,
                    RetirementChildrenPensionMandatoryWithInterests, -- RetirementChildrenPensionMandatoryWithInterests,
                    RetirementChildrenPensionTotalWithoutInterests, -- RetirementChildrenPensionTotalWithoutInterests,
                    RetirementChildrenPensionTotalWithInterests -- RetirementChildrenPensionTotalWithInterests
                FROM LobPlanOld
                    where LobRegistrationType = 1 -- InsuranceCertificate
                    and RetirementAge is not null;


                -- Remove old table
                DROP TABLE IF EXISTS LobPlanOld;   
                ";
                // Runs every statement of the script through this single call, and any failing
                // statement raises its error from here; the affected-row count is ignored. Because
                // Ids are inserted explicitly, AUTOINCREMENT numbers later plans after the highest
                // copied Id. The index on LobPlanId serves lookups of a plan's benefit rows and
                // the cascading delete from LobPlan. With foreign key enforcement on, deleting an
                // Employment or LobDetails row removes its plans, and through them their benefit
                // rows.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reversing this migration is not supported; the split of benefits into their own table
        /// cannot be undone through this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Every call throws NotSupportedException, so a database at version 152 cannot be
            // stepped back through this method.
            throw new System.NotSupportedException();
        }
    }
}
