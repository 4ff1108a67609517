/*
 * Adds a nullable TransferTaxParticipationSeller column to RealestateSaleTaxableValues by
 * rebuilding the table. It renames the table aside, creates the new definition under the original
 * name, copies every existing row with NULL in the new column and drops the renamed table. The
 * work is one SQL script run through a single command from the factory. Down refuses to run, so
 * the step cannot be undone through this class.
 */
using System.Data.Common;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Marks this class as migration step 112.
    /// </summary>
    [MigrationVersion(112)]
    class Migration112 : IDbMigration
    {
        /// <summary>
        /// Runs the rebuild; afterwards existing rows carry no seller participation value until one
        /// is written.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // The literal null in the SELECT lines up by position with
                // TransferTaxParticipationSeller in the column list, so moving an entry in one
                // list without the other shifts values into the wrong columns. Id and
                // RealestateSaleDomicileId are copied as they are, which keeps keys and the link
                // to each domicile. When foreign-key enforcement is on, deleting a domicile
                // removes its taxable values. An old row with NULL in a column the new table
                // declares NOT NULL, such as SalePrice or ReplacementPurchaseAmount, makes the
                // INSERT fail.
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Add TransferTaxParticipationSeller to RealestateSaleTaxableValues table
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateSaleTaxableValues RENAME TO RealestateSaleTaxableValuesOld;

                    -- Create new table with correct structure
                    CREATE TABLE RealestateSaleTaxableValues ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          AcquisitionPrice decimal(18,2) NULL,
                          SalePrice decimal(18,2) NOT NULL,
                          AcquisitionDate datetime NULL,
                          SaleCosts decimal(18,2) NOT NULL,
                          NotSubjectToSurcharge boolean NOT NULL,
                          YearsSelfHabitation INTEGER NOT NULL,
                          TransferTaxTariff INTEGER NOT NULL,
                          NetGain decimal(18,2) NULL,
                          NetGainRemaining decimal(18,2) NULL,
                          TaxableGainRemaining decimal(18,2) NULL,
                          RatedefiningGain decimal(18,2) NULL,
                          AcquisitionAsLumpsum boolean NOT NULL,
                          DeferredAmount decimal(18,2) NULL,
                          ReplacementPurchaseDate datetime NULL,
                          ReplacementPurchaseAmount decimal(18,2) NOT NULL,
                          TaxesPayedByBuyer boolean NOT NULL,
                          TransferTaxParticipationSeller decimal(18,2) NULL,
                          RealestateSaleDomicileId INTEGER NOT NULL,
                          FOREIGN KEY (RealestateSaleDomicileId) REFERENCES RealestateSaleDomiciles (Id) ON DELETE CASCADE
                                            );                    

                    -- Migrate data
                    INSERT INTO RealestateSaleTaxableValues ( 
                      Id,
                      AcquisitionPrice,
                      SalePrice,
                      AcquisitionDate,
                      SaleCosts,
                      NotSubjectToSurcharge,
                      YearsSelfHabitation,
                      TransferTaxTariff,
                      NetGain,
                      NetGainRemaining,
                      TaxableGainRemaining,
                      RatedefiningGain,
                      AcquisitionAsLumpsum,
                      DeferredAmount,
                      ReplacementPurchaseDate,
                      ReplacementPurchaseAmount,
                      TaxesPayedByBuyer,
                      TransferTaxParticipationSeller,
                      RealestateSaleDomicileId
                    )
                    SELECT 
                      Id,
                      AcquisitionPrice,
                      SalePrice,
                      AcquisitionDate,
                      SaleCosts,
                      NotSubjectToSurcharge,
                      YearsSelfHabitation,
                      TransferTaxTariff,
                      NetGain,
                      NetGainRemaining,
                      TaxableGainRemaining,
                      RatedefiningGain,
                      AcquisitionAsLumpsum,
                      DeferredAmount,
                      ReplacementPurchaseDate,
                      ReplacementPurchaseAmount,
                      TaxesPayedByBuyer,
                      null,
                      RealestateSaleDomicileId
                    FROM RealestateSaleTaxableValuesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleTaxableValuesOld;";

                // The scalar result is not used; the call only executes the script.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Always throws NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
