/*
 * Rebuilds the SQLite Provision table to add two nullable decimal columns, LobGrossIncomeTotal and
 * LobVestedBenefitsTotal, and sets both to NULL for every existing row, while all other columns
 * are copied unchanged. Up runs one four-statement script through a single command: rename
 * Provision to ProvisionOld, create the new Provision, copy the rows, then drop ProvisionOld.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// 141 in this attribute is the only version data the class carries; Up takes none.
    /// </summary>
    [MigrationVersion(141)]
    class Migration141 : IDbMigration
    {
        /// <summary>
        /// Copying Id explicitly keeps each provision's key. ProvisionVariantId is carried over as
        /// it is, so each row stays tied to the same variant through the ON DELETE CASCADE key.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command is disposed at the end of the using block even if the script throws.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // The SELECT feeds the INSERT list by position across 22 entries: the literal
                // nulls at positions 9 and 14 land in LobGrossIncomeTotal and
                // LobVestedBenefitsTotal. Both new columns are declared NULL for that reason;
                // making either NOT NULL would reject every copied row. Because the new columns
                // sit in the middle of the lists, every entry after them shifts, so the CREATE
                // TABLE, INSERT and SELECT lists must be edited together.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Add new column LobGrossIncomeTotal
                    -- -> Add new column LobVestedBenefitsTotal
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE Provision  RENAME TO ProvisionOld;

                    -- Create new table with correct structure
                    CREATE TABLE Provision ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      IsLeading boolean NOT NULL,
                      GrossIncomeTotal decimal(18,2) NULL,
                      EmploymentTypeValue INTEGER NULL,
                      OasiCalculationMethodType INTEGER NULL,
                      OasiIncomeBeforeMarriage decimal(18,2) NULL,
                      OasiIncomeDuringMarriage decimal(18,2) NULL,
                      OasiIncomeUntilRetirement decimal(18,2) NULL,
                      LobGrossIncomeTotal decimal(18,2) NULL,
                      LobExistingCapitalTotal decimal(18,2) NULL,
                      LobRetirementCapitalTotal decimal(18,2) NULL,
                      LobSurvivorsPensionIllnessTotal decimal(18,2) NULL,
                      LobDisabilityPensionIllnessTotal decimal(18,2) NULL,
                      LobVestedBenefitsTotal decimal(18,2) NULL,
                      ThirdPillarAnnualPremiumTotal decimal(18,2) NULL,
                      ThirdPillarExistingCapitalTotal decimal(18,2) NULL,
                      ThirdPillarRetirementCapitalTotal decimal(18,2) NULL,
                      ThirdPillarDisabilityPensionTotal decimal(18,2) NULL,
                      ThirdPillarDeathCapitalTotal decimal(18,2) NULL,
                      AssetsTotal decimal(18,2) NULL,
                      AssetsIncomeTotal decimal(18,2) NULL,
                      ProvisionVariantId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO Provision 
                    (
                      Id,
                      IsLeading,
                      GrossIncomeTotal,
                      EmploymentTypeValue,
                      OasiCalculationMethodType,
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      LobGrossIncomeTotal,
                      LobExistingCapitalTotal,
                      LobRetirementCapitalTotal,
                      LobSurvivorsPensionIllnessTotal,
                      LobDisabilityPensionIllnessTotal,
                      LobVestedBenefitsTotal,
                      ThirdPillarAnnualPremiumTotal,
                      ThirdPillarExistingCapitalTotal,
                      ThirdPillarRetirementCapitalTotal,
                      ThirdPillarDisabilityPensionTotal,
                      ThirdPillarDeathCapitalTotal,
                      AssetsTotal,
                      AssetsIncomeTotal,
                      ProvisionVariantId
                    )
                    SELECT
                      Id,
                      IsLeading,
                      GrossIncomeTotal,
                      EmploymentTypeValue,
                      OasiCalculationMethodType,
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      null,
                      LobExistingCapitalTotal,
                      LobRetirementCapitalTotal,
                      LobSurvivorsPensionIllnessTotal,
                      LobDisabilityPensionIllnessTotal,
                      null,
                      ThirdPillarAnnualPremiumTotal,
                      ThirdPillarExistingCapitalTotal,
                      ThirdPillarRetirementCapitalTotal,
                      ThirdPillarDisabilityPensionTotal,
                      ThirdPillarDeathCapitalTotal,
                      AssetsTotal,
                      AssetsIncomeTotal,
                      ProvisionVariantId
                    FROM ProvisionOld;

                    DROP TABLE IF EXISTS ProvisionOld;
                    ";

                // The returned row count is ignored. An exception from any statement propagates
                // out of Up, for example when an old row holds NULL in IsLeading or
                // ProvisionVariantId.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotImplementedException();
        }
    }
}
