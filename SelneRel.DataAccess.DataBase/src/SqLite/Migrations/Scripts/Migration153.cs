/*
 * Rebuilds the Provision table with the column set listed in its new CREATE TABLE and carries
 * those columns' values over from the old table. Up renames Provision to ProvisionOld, creates the
 * new Provision, copies rows by column name and then drops ProvisionOld. Any old column not named
 * in the copy is lost along with ProvisionOld. Down is not supported.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Tagged as schema version 153. The copy step needs ProvisionOld to have every column named in
    /// the SELECT, so it only succeeds on a Provision table that already has them all.
    /// </summary>
    [MigrationVersion(153)]
    internal class Migration153 : IDbMigration
    {
        /// <summary>
        /// The rename comes first to free the name Provision for the new table, and the old table
        /// is dropped only after the INSERT ... SELECT has read from it. There is no DROP TABLE IF
        /// EXISTS Provision before the CREATE, so the CREATE fails if a table of that name still
        /// exists at that point.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Id is copied explicitly, so each provision keeps its key and rows that refer to
                // it still match; with AUTOINCREMENT, new rows are numbered after the highest
                // copied Id. With foreign key enforcement on, deleting a ProvisionVariants row
                // removes its provisions through the cascading foreign key.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Remove column LobVestedBenefitsTotal
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE Provision  RENAME TO ProvisionOld;

                    -- Create new table with correct structure
                    CREATE TABLE Provision ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      IsLeading boolean NOT NULL,
                      GrossIncomeTotal decimal(18,2) NULL,
                      EmploymentTypeValue INTEGER NULL,
                      OasiIncomeBeforeMarriage decimal(18,2) NULL,
                      OasiIncomeDuringMarriage decimal(18,2) NULL,
                      OasiIncomeUntilRetirement decimal(18,2) NULL,
                      LobGrossIncomeTotal decimal(18,2) NULL,
                      LobExistingCapitalTotal decimal(18,2) NULL,
                      LobRetirementCapitalTotal decimal(18,2) NULL,
                      LobSurvivorsPensionIllnessTotal decimal(18,2) NULL,
                      LobDisabilityPensionIllnessTotal decimal(18,2) NULL,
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
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      LobGrossIncomeTotal,
                      LobExistingCapitalTotal,
                      LobRetirementCapitalTotal,
                      LobSurvivorsPensionIllnessTotal,
                      LobDisabilityPensionIllnessTotal,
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
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
                      LobGrossIncomeTotal,
                      LobExistingCapitalTotal,
                      LobRetirementCapitalTotal,
                      LobSurvivorsPensionIllnessTotal,
                      LobDisabilityPensionIllnessTotal,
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
                // Executes every statement of the script in one call; an error in any of them
                // surfaces here, and the affected-row count is ignored.
                cmd.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Every call throws NotSupportedException; the dropped column cannot be restored
            // through this class.
            throw new System.NotSupportedException();
        }
    }
}
