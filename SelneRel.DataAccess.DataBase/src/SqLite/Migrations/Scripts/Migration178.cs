
/*
 * Rebuilds the Provision table with a fixed column list and copies every row into it, so any
 * column of the old table outside that list is lost when the old copy is dropped. Up runs the
 * rename, create, copy and drop steps from one script; Down throws NotSupportedException.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - delete Column LobGrossIncomeTotal
    /// </summary>
    [MigrationVersion(178)]
    internal class Migration178 : IDbMigration
    {
        /// <summary>
        /// No column is added, so no literal value appears in the SELECT. Each new column is filled
        /// straight from the old column of the same name, and a name missing from ProvisionOld
        /// would stop the copy with a no-such-column error.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // The INSERT and SELECT lists name the same columns in the same order, so a column
                // is kept only if it appears in the CREATE TABLE and at the same position in both
                // lists; LobGrossIncomeTotal appears in none of them. Ids are copied, so
                // references from other tables still match. The foreign key to ProvisionVariants
                // is restated with ON DELETE CASCADE, so deleting a variant still removes its
                // Provision rows.
                command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- delete Column LobGrossIncomeTotal
                    --------------------------------------------------------------------------------------------------------
                    
             -- Rename current table
                    ALTER TABLE Provision RENAME TO ProvisionOld;

                    -- Create new table with correct structure
                    CREATE TABLE Provision ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      IsLeading boolean NOT NULL,
                      GrossIncomeTotal decimal(18,2) NULL,
                      EmploymentTypeValue INTEGER NULL,
                      OasiIncomeBeforeMarriage decimal(18,2) NULL,
                      OasiIncomeDuringMarriage decimal(18,2) NULL,
                      OasiIncomeUntilRetirement decimal(18,2) NULL,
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
                    INSERT INTO Provision ( 
                      Id,
                      IsLeading,
                      GrossIncomeTotal,
                      EmploymentTypeValue,
                      OasiIncomeBeforeMarriage,
                      OasiIncomeDuringMarriage,
                      OasiIncomeUntilRetirement,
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

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProvisionOld;
                ";

                // Executes the script once. A NULL in IsLeading or ProvisionVariantId in any old
                // row would abort the INSERT on its NOT NULL constraint. No transaction is opened
                // in this method.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No script restores the removed column; a call to Down fails at once.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Thrown before the factory is used, so no command is created.
            throw new System.NotSupportedException();
        }
    }
}
