/*
 * Rebuilds IncomeDomicileTaxableValues again to add a nullable PrivilegedDividend column, using
 * the same rename, create, copy and drop sequence as Migration132. Up loads the whole script into
 * one command from the factory and runs it with a single call.
 */
using System.Data.Common;
using SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// New version for new database \SelneRel\2026\QuaveViaDb.sqlite
    /// - new field add Special value priviliedged dividend
    /// </summary>
    [MigrationVersion(134)]
    internal class Migration134 : IDbMigration
    {
        /// <summary>
        /// The SELECT reads MovablePropertyIncome from the current table, so Up only succeeds on a
        /// schema where that column, added by Migration132, is already present. Without it the
        /// INSERT fails, and any NULL in DiffAmountIncome or DiffAmountAssets also fails the copy.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command after the script has run or thrown.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // MovablePropertyIncome now comes before SecondIncome, and PrivilegedDividend
                // follows IncomeDomicileId. Both lists use the same order, so values still land in
                // the right columns and every existing row gets NULL for PrivilegedDividend. The
                // new column is declared plain decimal, which SQLite treats with the same NUMERIC
                // affinity as decimal(18,2). The rename can reuse the name
                // IncomeDomicileTaxableValuesOld because Migration132 dropped its own Old table.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field Special value privileged dividend 
                    --------------------------------------------------------------------------------------------------------
                   
                    -- Income asset

                    ALTER TABLE IncomeDomicileTaxableValues  RENAME TO IncomeDomicileTaxableValuesOld;

                    CREATE TABLE IncomeDomicileTaxableValues ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      PrivilegedAssets decimal(18,2) NULL,
                      PrivilegedIncomeCanton decimal(18,2) NULL,
                      PrivilegedIncomeFederation decimal(18,2) NULL,
                      RatedefAssets decimal(18,2) NULL,
                      RatedefIncomeCanton decimal(18,2) NULL,
                      RatedefIncomeFederation decimal(18,2) NULL,
                      TaxableIncomeCanton decimal(18,2) NULL,
                      TaxableIncomeFederation decimal(18,2) NULL,
                      TaxableAssets decimal(18,2) NULL,
                      DiffAmountIncome decimal(18,2) NOT NULL,
                      DiffAmountAssets decimal(18,2) NOT NULL,
                      InvestmentIncome decimal(18,2) NULL,
                      TotalSocialDeductions decimal(18,2) NULL,
                      NetIncome decimal(18,2) NULL,
                      RebateGe decimal(18,2) NULL,
                      MovablePropertyIncome decimal(18,2) NULL,
                      SecondIncome decimal(18,2) NULL,
                      IncomeDomicileId INTEGER NOT NULL,
                      PrivilegedDividend decimal NULL,
                      FOREIGN KEY (IncomeDomicileId) REFERENCES IncomeDomiciles (Id) ON DELETE CASCADE
                    );

                    INSERT INTO IncomeDomicileTaxableValues 
                        ( 
                          Id,
                          PrivilegedAssets,
                          PrivilegedIncomeCanton,
                          PrivilegedIncomeFederation,
                          RatedefAssets,
                          RatedefIncomeCanton,
                          RatedefIncomeFederation,
                          TaxableIncomeCanton,
                          TaxableIncomeFederation,
                          TaxableAssets,
                          DiffAmountIncome,
                          DiffAmountAssets,
                          InvestmentIncome,
                          TotalSocialDeductions,
                          NetIncome,
                          RebateGe,
                          MovablePropertyIncome,
                          SecondIncome,
                          IncomeDomicileId,
                          PrivilegedDividend
                        )
                    SELECT 
                         Id,
                          PrivilegedAssets,
                          PrivilegedIncomeCanton,
                          PrivilegedIncomeFederation,
                          RatedefAssets,
                          RatedefIncomeCanton,
                          RatedefIncomeFederation,
                          TaxableIncomeCanton,
                          TaxableIncomeFederation,
                          TaxableAssets,
                          DiffAmountIncome,
                          DiffAmountAssets,
                          InvestmentIncome,
                          TotalSocialDeductions,
                          NetIncome,
                          RebateGe,
                          MovablePropertyIncome,
                          SecondIncome,
                          IncomeDomicileId,
                          NULL
                    FROM IncomeDomicileTaxableValuesOld;

                    DROP TABLE IF EXISTS IncomeDomicileTaxableValuesOld;              
                ";


                // The single call runs the whole script, and its return value is not used.
                command.ExecuteNonQuery();
            }
        }
    }
}
