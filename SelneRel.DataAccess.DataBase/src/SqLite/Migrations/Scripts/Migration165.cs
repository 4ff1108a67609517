/*
 * Rebuilds RealestateSaleTaxableValues so that YearsSelfHabitation accepts NULL, then clears that
 * value for rows tied to other cantons. A single multi-statement SQL text, run through one command
 * from the factory, does the work. It renames the table aside, creates the new shape, copies every
 * row unchanged with its Id, runs an UPDATE on the new table, and drops the renamed copy. The
 * UPDATE must come after the copy and before the drop, because it writes NULL into the column that
 * is now nullable. Down throws.
 */
using System;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Script
    /// </summary>
    /// <seealso cref="IDbMigration" />
    [MigrationVersion(165)]
    internal class Migration165 : IDbMigration
    {
        /// <summary>
        /// Ups the specified command factory.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // WARNING - dont' forget to turn off PRAGMA foreign_keys !
            using (DbCommand dbCmd = commandFactory.CreateCommand())
            {
                // The UPDATE nulls a row only when a RealestateSaleDomicileDatas row exists whose
                // DomicileId equals the row's RealestateSaleDomicileId and whose Canton is not 22.
                // For a row with RealestateSaleDomicileId 5, a matching data row with Canton 3
                // clears the value. If the only matches have Canton 22, the value is kept. If
                // there is no matching row at all, the value is also kept. A matching row whose
                // Canton is NULL does not count, because NULL <> 22 is not true.
                dbCmd.CommandText =
                @"

                    --------------------------------------------------------------------------------------------------------
                    -- Alter YearsSelfHabitation to nullable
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
                          YearsSelfHabitation INTEGER NULL,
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
                      TransferTaxParticipationSeller,
                      RealestateSaleDomicileId
                    FROM RealestateSaleTaxableValuesOld;

                    -- reset YearsSelfHabitation for all canton except 'VD' (= 22)
                    UPDATE  RealestateSaleTaxableValues 
                    SET     YearsSelfHabitation = NULL
                    WHERE   EXISTS
                            (   SELECT 1
                                FROM RealestateSaleDomicileDatas
                                WHERE RealestateSaleDomicileDatas.Canton <> 22
                                AND RealestateSaleTaxableValues.RealestateSaleDomicileId = RealestateSaleDomicileDatas.DomicileId
                            );


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleTaxableValuesOld;

                ";
                // All statements, including the UPDATE, run in this one call. Any SQL error
                // surfaces as an exception from here.
                dbCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downs the specified command factory.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Every call ends in NotSupportedException and runs no SQL.
            throw new NotSupportedException();
        }
    }
}
