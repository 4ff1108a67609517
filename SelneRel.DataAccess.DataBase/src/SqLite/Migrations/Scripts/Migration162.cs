/*
 * Adds a UseCapitalAsPension flag to ProvisionGeneralSettings by rebuilding the table in one SQL
 * batch. The batch renames the table, creates the new layout under the old name, copies every row
 * and drops the renamed table. Existing rows get 0 for the new flag. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Version 162 follows 161 and relies on ProvisionVariants, which Migration159 rebuilt with its
    /// Id values kept.
    /// </summary>
    [MigrationVersion(162)]
    class Migration162 : IDbMigration
    {
        /// <summary>
        /// The rename must come before the create, and the drop after the copy, so that no row is
        /// lost.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // UseCapitalAsPension is NOT NULL and has no source column, so the copy supplies
                // the literal 0. For example, a row with WithAssets 1 and InclusiveTaxes 0 keeps
                // both values and reads false for the new flag. ProvisionVariantId is copied
                // unchanged and still cascades deletes from ProvisionVariants.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- Provision analysis general settings: New field: UseCapitalAsPension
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
			        0, -- UseCapitalAsPension
			        GapCalculationTypeRetirement,
			        GapCalculationRetirementUntilAge,
			        ProvisionVariantId
                FROM ProvisionGeneralSettingsOld;

                -- Remove old table
                DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;   
 
                ";
                // Runs the batch as one non-query and ignores the affected-row count.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reverting is not supported for this change.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
