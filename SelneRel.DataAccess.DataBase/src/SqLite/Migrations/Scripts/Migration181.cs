/*
 * Rebuilds two SQLite tables so that each gains one new column: ProfitCapitalDetails receives
 * ProfitSpecialRateCanton and ProfitCapitalTaxableValues receives TaxableProfitSpecialRateCanton.
 * Each rebuild follows the same four steps inside one SQL script: rename the live table to a name
 * ending in Old, create the table anew under the original name, copy every row across, and then
 * drop the Old copy. Up hands the whole script to a single command from the injected factory, and
 * Down refuses to run, so the step is one-way. Migration182 rebuilds ProfitCapitalTaxableValues
 * again and reads the column added here, so this step has to be applied first.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// ProfitSpecialRateCanton is declared NOT NULL with no default and sits between
    /// CapitalRealestates and NetParticipationFederation. SQLite's ALTER TABLE ADD COLUMN only
    /// appends at the end and rejects a NOT NULL column without a non-null default, so the table is
    /// recreated instead. TaxableProfitSpecialRateCanton also lands in the middle of its table,
    /// which ADD COLUMN cannot do, so both tables take the same rebuild path.
    /// </summary>
    [MigrationVersion(181)]
    internal class Migration181 : IDbMigration
    {
        /// <summary>
        /// Every ProfitCapitalDetails row is copied with its Id, so primary keys stay as they were.
        /// Because the table uses AUTOINCREMENT, SQLite's sequence follows the largest copied Id,
        /// and later inserts continue above it. The new column gets the literal 0 for each existing
        /// row: a row whose CapitalRealestates was 1200.00 arrives with ProfitSpecialRateCanton 0
        /// and all its other values unchanged. The nullable provisions and loss-carried-forward
        /// columns keep their NULLs.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // ProfitCapitalTaxableValues gets NULL instead of 0 for
            // TaxableProfitSpecialRateCanton, because that column allows NULL, so migrated rows
            // carry no taxable special-rate value. Its recreated foreign key has no ON DELETE
            // clause. With foreign key enforcement on, a ProfitCapitalDomicile row still
            // referenced here cannot be deleted, while the ProfitCapitalDetails rows that
            // reference it are removed by CASCADE; Migration182 adds the cascade to this table
            // too. In each copy the INSERT and SELECT lists pair columns by position, so a change
            // to one list must be mirrored in the same slot of the other.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

                 --------------------------------------------------------------------------------------------------------
                 -- add Column ProfitSpecialRateCanton in ProfitCapitalDetails
                 -- add Column TaxableProfitSpecialRateCanton in ProfitCapitalTaxableValues
                 --------------------------------------------------------------------------------------------------------
                    
                 -- Rename current table
                     ALTER TABLE ProfitCapitalDetails  RENAME TO ProfitCapitalDetailsOld;

                   -- Create new table with correct structure
                       CREATE TABLE ProfitCapitalDetails ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          ProfitFederation decimal(18,2) NOT NULL,
                          ProfitCanton decimal(18,2) NOT NULL,
                          Capital decimal(18,2) NOT NULL,
                          ProfitRealestatesFederation decimal(18,2) NOT NULL,
                          ProfitRealestatesCanton decimal(18,2) NOT NULL,
                          CapitalRealestates decimal(18,2) NOT NULL,
                          ProfitSpecialRateCanton decimal(18,2) NOT NULL,
                          NetParticipationFederation decimal(18,2) NOT NULL,
                          NetParticipationCanton decimal(18,2) NOT NULL,
                          NetParticipationCapital decimal(18,2) NOT NULL,
                          CapitalPaidIn decimal(18,2) NOT NULL,
                          AdditionsFederation decimal(18,2) NOT NULL,
                          AdditionsCanton decimal(18,2) NOT NULL,
                          DeductionsFederation decimal(18,2) NOT NULL,
                          DeductionsCanton decimal(18,2) NOT NULL,
                          TaxedHiddenReserves decimal(18,2) NOT NULL,
                          OwnersEquityHidden decimal(18,2) NOT NULL,
                          ProfitAppropriation decimal(18,2) NOT NULL,
                          ProfitAppropriationCurrentYear decimal(18,2) NOT NULL,
                          BookedTaxesFederation decimal(18,2) NOT NULL,
                          BookedTaxesCanton decimal(18,2) NOT NULL,
                          TaxProvisionsFederation decimal(18,2) NULL,
                          TaxProvisionsCanton decimal(18,2) NULL,
                          LossCarriedForwardCantonTotal decimal(18,2) NULL,
                          LossCarriedForwardTotalFederation decimal(18,2) NULL,
                          ProfitCapitalDomicileId INTEGER NOT NULL,
                          FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id) ON DELETE CASCADE
                        );

                        -- Migrate data
                        INSERT INTO ProfitCapitalDetails ( 
                          Id,
                          ProfitFederation,
                          ProfitCanton,
                          Capital,
                          ProfitRealestatesFederation,
                          ProfitRealestatesCanton,
                          CapitalRealestates,
                          ProfitSpecialRateCanton,
                          NetParticipationFederation,
                          NetParticipationCanton,
                          NetParticipationCapital,
                          CapitalPaidIn,
                          AdditionsFederation,
                          AdditionsCanton,
                          DeductionsFederation,
                          DeductionsCanton,
                          TaxedHiddenReserves,
                          OwnersEquityHidden,
                          ProfitAppropriation,
                          ProfitAppropriationCurrentYear,
                          BookedTaxesFederation,
                          BookedTaxesCanton,
                          TaxProvisionsFederation,
                          TaxProvisionsCanton,
                          LossCarriedForwardCantonTotal,
                          LossCarriedForwardTotalFederation,
                          ProfitCapitalDomicileId
                        )
                        SELECT 
                          Id,
                          ProfitFederation,
                          ProfitCanton,
                          Capital,
                          ProfitRealestatesFederation,
                          ProfitRealestatesCanton,
                          CapitalRealestates,
                          0,
                          NetParticipationFederation,
                          NetParticipationCanton,
                          NetParticipationCapital,
                          CapitalPaidIn,
                          AdditionsFederation,
                          AdditionsCanton,
                          DeductionsFederation,
                          DeductionsCanton,
                          TaxedHiddenReserves,
                          OwnersEquityHidden,
                          ProfitAppropriation,
                          ProfitAppropriationCurrentYear,
                          BookedTaxesFederation,
                          BookedTaxesCanton,
                          TaxProvisionsFederation,
                          TaxProvisionsCanton,
                          LossCarriedForwardCantonTotal,
                          LossCarriedForwardTotalFederation,
                          ProfitCapitalDomicileId
                        FROM ProfitCapitalDetailsOld;

                        -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProfitCapitalDetailsOld;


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
                      FOREIGN KEY (ProfitCapitalDomicileId) REFERENCES ProfitCapitalDomicile (Id)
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
                      null,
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

                // All statements travel in one command text and run in the order written. Each
                // rename must come before its CREATE TABLE because the original name has to be
                // free, and each DROP must follow the copy that reads from the Old table. Up opens
                // no transaction of its own, so whether a failing statement undoes earlier ones
                // depends on how the factory's command and connection are set up. The
                // decimal(18,2) declarations give the columns numeric affinity only; SQLite does
                // not enforce the precision or scale.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            // Calling Down always throws, so nothing here removes the two columns again, and the
            // Old tables no longer exist after Up to restore from.
            throw new System.NotSupportedException();
        }
    }
}
