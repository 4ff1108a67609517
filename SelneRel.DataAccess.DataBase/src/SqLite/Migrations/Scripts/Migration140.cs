/*
 * Rebuilds the SQLite LobPlan table so that its death-capital amount is split into a total and a
 * mandatory part, for both accident and illness. Each existing single value moves into the new
 * ...Total column, and the new ...Mandatory column starts as NULL for every copied row. Up gets
 * one command from the supplied factory and runs a four-statement script through it once: rename
 * LobPlan to LobPlanOld, create LobPlan with the target schema, copy every row across, then drop
 * LobPlanOld. The rename must come before CREATE TABLE to free the name, and the drop must come
 * after the copy, which reads from the renamed table.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Up takes no version argument, so 140 in this attribute is the only version data the class
    /// itself carries.
    /// </summary>
    [MigrationVersion(140)]
    class Migration140 : IDbMigration
    {
        /// <summary>
        /// Ids are copied explicitly instead of being regenerated, so each row keeps its key and
        /// anything pointing at a LobPlan Id still finds it after the rebuild. Because the new
        /// table is declared AUTOINCREMENT, SQLite raises its sequence to the largest Id inserted,
        /// so rows added later get Ids above the copied ones. EmploymentId and LobDetailsId are
        /// copied unchanged, so each plan stays attached to the same parents; when SQLite
        /// foreign-key enforcement is on, deleting either parent deletes its plans through ON
        /// DELETE CASCADE.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command comes from the caller's factory, so the connection it runs on, and any
            // transaction around it, are decided outside this method; the using block disposes the
            // command whether the script succeeds or throws.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The INSERT and SELECT lists pair up by position, not by name, so their 50
                // entries must stay in the same order. Entry 34, the old DeathCapitalAccident,
                // lands in DeathCapitalAccidentTotal, and entry 35, a literal null, fills
                // DeathCapitalAccidentMandatory; entries 44 and 45 do the same for the illness
                // pair. The null can only be copied because both Mandatory columns are declared
                // NULL. A column added or removed later has to be changed in CREATE TABLE, the
                // INSERT list and the SELECT list together, or values shift into the wrong
                // columns.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Rename death capital accident to death capital accident total
                    -- -> Rename death capital illness to death capital illness total
                    -- -> Add new column death capital accident mandatory
                    -- -> Add new column death capital illness mandatory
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
                      DeathCapitalAccidentTotal decimal(18,2) NULL,
                      DeathCapitalAccidentMandatory decimal(18,2) NULL,
                      DisabilityPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityPensionIllnessMandatory decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessTotal decimal(18,2) NULL,
                      DisabilityChildrenPensionIllnessMandatory decimal(18,2) NULL,
                      SurvivorsPensionIllnessTotal decimal(18,2) NULL,
                      SurvivorsPensionIllnessMandatory decimal(18,2) NULL,
                      OrphansPensionIllnessTotal decimal(18,2) NULL,
                      OrphansPensionIllnessMandatory decimal(18,2) NULL,
                      DeathCapitalIllnessTotal decimal(18,2) NULL,
                      DeathCapitalIllnessMandatory decimal(18,2) NULL,
                      IsCoordinationDeductionLaw boolean NOT NULL,
                      CoordinationDeduction decimal(18,2) NULL,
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
                      DeathCapitalAccidentTotal,
                      DeathCapitalAccidentMandatory,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllnessTotal,
                      DeathCapitalIllnessMandatory,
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
                      null,
                      DisabilityPensionIllnessTotal,
                      DisabilityPensionIllnessMandatory,
                      DisabilityChildrenPensionIllnessTotal,
                      DisabilityChildrenPensionIllnessMandatory,
                      SurvivorsPensionIllnessTotal,
                      SurvivorsPensionIllnessMandatory,
                      OrphansPensionIllnessTotal,
                      OrphansPensionIllnessMandatory,
                      DeathCapitalIllness,
                      null,
                      IsCoordinationDeductionLaw,
                      CoordinationDeduction,
                      LobDetailsId,
                      EmploymentId,
                      PurchaseInvestementOfDivorce
                    FROM LobPlanOld;

                    DROP TABLE IF EXISTS LobPlanOld;             

                    ";

                // All four statements are in this one command text, and the row count that
                // ExecuteNonQuery returns is discarded; Up reports failure only through the
                // exception it lets propagate. Columns declared NOT NULL, such as ReportingDate,
                // IsCoordinationDeductionLaw, LobDetailsId and EmploymentId, are copied as they
                // are, so an old row holding NULL in one of them makes the INSERT fail. SQLite
                // gives the decimal(18,2) columns numeric affinity without enforcing that
                // precision, so copied amounts keep whatever values the old table held.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotImplementedException();
        }
    }
}
