/*
 * Rebuilds ProfitCapitalTaxableValues with the same columns it had after Migration181, but with ON
 * DELETE CASCADE on its ProfitCapitalDomicileId foreign key. SQLite has no ALTER TABLE form that
 * changes a foreign key, so the table is renamed to ProfitCapitalTaxableValuesOld, recreated,
 * refilled from the Old copy and the copy dropped. All of this runs as one script in Up, and Down
 * refuses to run.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Depends on the TaxableProfitSpecialRateCanton column created by Migration181, because the
    /// SELECT reads it by name from the Old table; against a table without that column the copy
    /// fails.
    /// </summary>
    [MigrationVersion(182)]
    internal class Migration182 : IDbMigration
    {
        /// <summary>
        /// Every column, including Id and the nullable TaxableProfitSpecialRateCanton, is copied
        /// unchanged, so no row gains a default value here and only the constraint differs. After
        /// this step, with foreign key enforcement on, deleting a ProfitCapitalDomicile row also
        /// deletes its taxable-values rows, matching how ProfitCapitalDetails already behaves.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The INSERT and SELECT lists pair columns by position, so any column added to one
            // list must go in the same slot in the other; both lists follow the CREATE TABLE
            // order.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

                 --------------------------------------------------------------------------------------------------------
                 -- add 'ON DELETE CASCADE' for foreign key
                 --------------------------------------------------------------------------------------------------------
                    
                 -- Rename current table
                     ALTER TABLE ProfitCapitalTaxableValues  RENAME TO ProfitCapitalTaxableValuesOld;

                 -- Create new table with correct structure
                    CREATE TABLE ProfitCapitalTaxableValues ( 
                     Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      TaxableProfitFederation decimal(18,2) NULL,
                      TaxableProfitCanton decimal(18,2) NULL,
                      CapitalTaxable decimal(18,2) NULL,
                      TaxableProfitCantonRegular decimal(18,2) NULL,
                      RatedefProfitCanton decimal(18,2) NULL,
                      RatedefProfitFederation decimal(18,2) NULL,
                      RatedefCapital decimal(18,2) NULL,
                      RatedefProfitCantonRegular decimal(18,2) NULL,
                      ProportionalCapital decimal(18,2) NOT NULL,
                      TaxableProfitSpecialRateCanton decimal(18,2) NULL,
                      RealEstatesValue decimal(18,2) NOT NULL,
                      DividendNextYear decimal(18,2) NULL,
                      ParticipationRateCanton decimal(18,2) NULL,
                      ParticipationRateFederation decimal(18,2) NULL,
                      ParticipationRateCapital decimal(18,2) NULL,
                      ProfitCapitalDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO ProfitCapitalTaxableValues ( 
                      Id,
                      TaxableProfitFederation,
                      TaxableProfitCanton,
                      CapitalTaxable,
                      TaxableProfitCantonRegular,
                      RatedefProfitCanton,
                      RatedefProfitFederation,
                      RatedefCapital,
                      RatedefProfitCantonRegular,
                      ProportionalCapital,
                      TaxableProfitSpecialRateCanton,
                      RealEstatesValue,
                      DividendNextYear,
                      ParticipationRateCanton,
                      ParticipationRateFederation,
                      ParticipationRateCapital,
                      ProfitCapitalDomicileId
                    )
                    SELECT 
                      Id,
                      TaxableProfitFederation,
                      TaxableProfitCanton,
                      CapitalTaxable,
                      TaxableProfitCantonRegular,
                      RatedefProfitCanton,
                      RatedefProfitFederation,
                      RatedefCapital,
                      RatedefProfitCantonRegular,
                      ProportionalCapital,
                      TaxableProfitSpecialRateCanton,
                      RealEstatesValue,
                      DividendNextYear,
                      ParticipationRateCanton,
                      ParticipationRateFederation,
                      ParticipationRateCapital,
                      ProfitCapitalDomicileId
                    FROM ProfitCapitalTaxableValuesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProfitCapitalTaxableValuesOld;
                   
                ";

                // The rename has to come before CREATE TABLE to free the name, and the copy has to
                // come before DROP because the Old table is its only source.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws, so the cascade cannot be removed again through this class.
            throw new System.NotSupportedException();
        }
    }
}
