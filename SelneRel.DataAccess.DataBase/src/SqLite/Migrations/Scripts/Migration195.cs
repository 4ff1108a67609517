/*
 * Rebuilds ProvisionGeneralSettings to add the required flag UsePartnerRegularBenefits between
 * WithSpouseBenefits and WithShortTermDisability. Up renames the live table, creates the new
 * layout, copies every row with the flag switched on and drops the renamed copy, all in one
 * script. Down always throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(195)]
    class Migration195 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // UsePartnerRegularBenefits is NOT NULL with no default, which ADD COLUMN does not
                // accept, so the table is rebuilt. The SELECT writes the literal 1 in that
                // position, so each settings row that existed before the run reads as true. For
                // example, settings with WithSpouseBenefits 0 still get UsePartnerRegularBenefits
                // 1. Columns, including the one spelled WithIntrest, are matched through the
                // INSERT's name list. Id and ProvisionVariantId are copied unchanged, so each
                // settings row stays attached to its variant.
                command.CommandText = @"

                ------------------------------------------------------------------------------------------------------------
                ----- Provision analysis general settings: New field: UsePartnerRegularBenefits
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
			        UsePartnerRegularBenefits boolean NOT NULL,
			        WithShortTermDisability boolean NOT NULL,
			        WithIncome boolean NOT NULL,
			        InclusiveTaxes boolean NOT NULL,
			        UseCapitalAsPension boolean NOT NULL,
			        GapCalculationTypeRetirement INTEGER NOT NULL,
			        GapCalculationRetirementUntilAge INTEGER NULL,
                    WithIntrest boolean NOT NULL,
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
					UsePartnerRegularBenefits,
			        WithShortTermDisability,
			        WithIncome,
			        InclusiveTaxes,
			        UseCapitalAsPension,
			        GapCalculationTypeRetirement,
			        GapCalculationRetirementUntilAge,
                    WithIntrest,
			        ProvisionVariantId
                )
                SELECT
				    Id,
			        InterestOnCapitalRate,
			        InflationRate,
			        WithAssets,
			        WithOffers,
			        WithSpouseBenefits,
					1,
			        WithShortTermDisability,
			        WithIncome,
			        InclusiveTaxes,
			        UseCapitalAsPension,
			        GapCalculationTypeRetirement,
			        GapCalculationRetirementUntilAge,
                    WithIntrest,
			        ProvisionVariantId
                FROM ProvisionGeneralSettingsOld;

                -- Remove old table
                DROP TABLE IF EXISTS ProvisionGeneralSettingsOld;   
                ";
                // ProvisionGeneralSettingsOld is removed last, after its rows have been copied. If
                // the copy fails, the drop is never reached and the old rows remain in the renamed
                // table.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down always throws NotSupportedException; the flag cannot be removed through this
            // class.
            throw new System.NotSupportedException();
        }
    }
}
