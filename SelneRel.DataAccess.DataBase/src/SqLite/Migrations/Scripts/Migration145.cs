/*
 * Moves the retirement gap-calculation settings out of ProvisionPersonalSettings and into
 * ProvisionGeneralSettings, after first replaying Migration144's LobPlan rebuild. Up runs
 * Migration144.Up with the same commandFactory, then runs one more command. Its script rebuilds
 * ProvisionGeneralSettings with the two new columns and ProvisionPersonalSettings without them,
 * each by rename, create, copy and drop. The old retirement gap values are not carried across:
 * every general settings row gets type 0 and a null age instead.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// The attribute carries version 145.
    /// </summary>
    [MigrationVersion(145)]
    class Migration145 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            // A new Migration144 instance runs its Up to completion, disposing its own command,
            // before this method creates its own command.
            var prevMigration = new Migration144();
            prevMigration.Up(commandFactory);

            // This second command runs both settings-table rebuilds in one ExecuteNonQuery call.
            using (var command = commandFactory.CreateCommand())
            {
                // The general settings SELECT writes 0 into the NOT NULL
                // GapCalculationTypeRetirement and null into GapCalculationRetirementUntilAge. The
                // personal settings SELECT does not read the old retirement columns, so their
                // values vanish when ProvisionPersonalSettingsOld is dropped. Example: a personal
                // settings row holding a retirement age of 65 keeps its disability and death
                // values, while every general settings row gets type 0 and no age. Each rename
                // must come before its CREATE, and each DROP after its INSERT.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Remove     GapCalculationTypeRetirement, GapCalculationRetirementUntilAge From ProvisionPersonalSettings
                    -- -> Add        GapCalculationTypeRetirement, GapCalculationRetirementUntilAge To ProvisionGeneralSettings
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvisionGeneralSettings  RENAME TO ProvisionGeneralSettingsOld;

                    -- Create new table with correct structure
                   CREATE TABLE ProvisionGeneralSettings ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      InterestOnCapitalRate decimal(18,2) NOT NULL,
                      InflationRate decimal(18,2) NOT NULL,
                      WithAssets boolean NOT NULL,
                      WithOffers boolean NOT NULL,
                      WithSpouseBenefits boolean NOT NULL,
                      WithShortTermDisability boolean NOT NULL,
                      WithIncome boolean NOT NULL,
                      GapCalculationTypeRetirement INTEGER NOT NULL,
                      GapCalculationRetirementUntilAge INTEGER NULL,
                      ProvisionVariantId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionVariantId) REFERENCES ProvisionVariants (Id) ON DELETE CASCADE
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
                      GapCalculationTypeRetirement,
                      GapCalculationRetirementUntilAge,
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
                      0,
                      null,
                      ProvisionVariantId
                    FROM ProvisionGeneralSettingsOld;

                    DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;   

                 ALTER TABLE ProvisionPersonalSettings  RENAME TO ProvisionPersonalSettingsOld;

                    -- Create new table with correct structure
                   CREATE TABLE ProvisionPersonalSettings ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      RetirementAge INTEGER NULL,
                      IncomeBeforeRetirement decimal(18,2) NULL,
                      RetirementNeedsRate decimal(18,2) NOT NULL,
                      IncomeToday decimal(18,2) NULL,
                      DisabilityNeedsRate decimal(18,2) NOT NULL,
                      DeathNeedsRate decimal(18,2) NOT NULL,
                      GapCalculationTypeDisability INTEGER NOT NULL,
                      GapCalculationDisabilityUntilAge INTEGER NULL,
                      GapCalculationTypeDeath INTEGER NOT NULL,
                      GapCalculationDeathUntilAgeSpouse INTEGER NULL,
                      ProvisionId INTEGER NOT NULL,
                      FOREIGN KEY (ProvisionId) REFERENCES Provision (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO ProvisionPersonalSettings 
                    (
					  Id,
                      RetirementAge,
                      IncomeBeforeRetirement,
                      RetirementNeedsRate,
                      IncomeToday,
                      DisabilityNeedsRate,
                      DeathNeedsRate,
                      GapCalculationTypeDisability,
                      GapCalculationDisabilityUntilAge,
                      GapCalculationTypeDeath,
                      GapCalculationDeathUntilAgeSpouse,
                      ProvisionId
                    )
                    SELECT
                      Id,
                      RetirementAge,
                      IncomeBeforeRetirement,
                      RetirementNeedsRate,
                      IncomeToday,
                      DisabilityNeedsRate,
                      DeathNeedsRate,
                      GapCalculationTypeDisability,
                      GapCalculationDisabilityUntilAge,
                      GapCalculationTypeDeath,
                      GapCalculationDeathUntilAgeSpouse,
                      ProvisionId
                    FROM ProvisionPersonalSettingsOld;

                    DROP TABLE IF EXISTS ProvisionPersonalSettingsOld;   

                    ";
                // Either copy fails if an old row holds null in a column that is NOT NULL in the
                // new table, for example RetirementNeedsRate, ProvisionId or ProvisionVariantId.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so neither the settings move nor the replayed
        /// LobPlan rebuild can be undone through this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // The discarded retirement gap values are not kept anywhere, so there is nothing a
            // Down step could move back.
            throw new NotSupportedException();
        }
    }
}
