/*
 * Extends IncomeDetailPurchases with eight occupational expense columns, for a leading and a
 * second person, by rebuilding the table. Up sends a single SQL batch that renames the table,
 * recreates it with the added columns, copies every row with its original Id and drops the old
 * copy. The six new decimal columns and the two new boolean columns are all filled with 0 for
 * existing rows. The existing OccupationalExpensesLeading and OccupationalExpensesSecond totals
 * are copied unchanged and are not split across the new fields. Down always throws, so the
 * migration cannot be reversed.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Class: Migration130.cs<br />
    /// BuildSelnerelVersion: 10.0.9<br />
    /// History: 2022-07-18 - New for selnerel version>= 10.0.9. <br />
    /// </summary>
    [MigrationVersion(130)]
    internal class Migration130 : IDbMigration
    {
        /// <summary>
        /// Upgrade the sqlite database
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Up(ICommandFactory commandFactory)
        {
            // The command lives only for this block. No transaction is begun in this method, so a
            // failure inside the batch is handled, or not, by the caller.
            using (DbCommand cmd = commandFactory.CreateCommand())
            {
                // The rename must happen before the CREATE so that the new table can take the name
                // IncomeDetailPurchases. It fails if IncomeDetailPurchasesOld is already present.
                // The eight new columns sit between OccupationalExpensesSecond and
                // OtherIncomeLeading in all three lists, and the eight literal 0 values in the
                // SELECT fill them by position. For example, a row with
                // OccupationalExpensesLeading 3000.00 keeps 3000.00 and gains travel, lunch and
                // weekly stay costs of 0. The two SecondIncome flags are booleans, which SQLite
                // stores as integers, so 0 means false. Nullable columns such as
                // EmploymentNetLeading, HasLobLeading and SocialDeductionsLeading are copied
                // through, NULL included.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field:
                        --OccupationalExpensesTravelCostsLeading
                        --OccupationalExpensesTravelCostsSecond
                        --OccupationalExpensesLunchOutCostsLeading
                        --OccupationalExpensesLunchOutCostsSecond
                        --OccupationalExpensesWeeklyStayCostsLeading
                        --OccupationalExpensesWeeklyStayCostsSecond
                        --OccupationalExpensesSecondIncomeLeading
                        --OccupationalExpensesSecondIncomeSecond
                    --------------------------------------------------------------------------------------------------------

                     -- Rename current table
                    ALTER TABLE IncomeDetailPurchases RENAME TO IncomeDetailPurchasesOld;

                     -- Create new table with correct structure
                    CREATE TABLE IncomeDetailPurchases
                        ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          EmploymentGrossLeading decimal(18,2) NOT NULL,
                          EmploymentGrossSecond decimal(18,2) NOT NULL,
                          EmploymentNetLeading decimal(18,2) NULL,
                          EmploymentNetSecond decimal(18,2) NULL,
                          FamilyAllowancesLeading decimal(18,2) NOT NULL,
                          FamilyAllowancesSecond decimal(18,2) NOT NULL,
                          HasLobLeading boolean NULL,
                          HasLobSecond boolean NULL,
                          LobContributionsLeading decimal(18,2) NOT NULL,
                          LobContributionsSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesTravelCostsLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesTravelCostsSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesLunchOutCostsLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesLunchOutCostsSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesWeeklyStayCostsLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesWeeklyStayCostsSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesSecondIncomeLeading boolean NOT NULL,
                          OccupationalExpensesSecondIncomeSecond boolean NOT NULL,
                          OtherIncomeLeading decimal(18,2) NOT NULL,
                          OtherIncomeSecond decimal(18,2) NOT NULL,
                          SocialDeductionsLeading decimal(18,2) NULL,
                          SocialDeductionsSecond decimal(18,2) NULL,
                          OccupationalExpensesCorrectionCantonLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesCorrectionFederalLeading decimal(18,2) NOT NULL,
                          OccupationalExpensesCorrectionCantonSecond decimal(18,2) NOT NULL,
                          OccupationalExpensesCorrectionFederalSecond decimal(18,2) NOT NULL,
                          OasiContributionsNonGainfulLeading decimal(18,2) NOT NULL,
                          OasiContributionsNonGainfulSecond decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );                     

                    -- Migrate data
                    INSERT INTO IncomeDetailPurchases 
                        ( 
                          Id,
                          EmploymentGrossLeading,
                          EmploymentGrossSecond,
                          EmploymentNetLeading,
                          EmploymentNetSecond,
                          FamilyAllowancesLeading,
                          FamilyAllowancesSecond,
                          HasLobLeading,
                          HasLobSecond,
                          LobContributionsLeading,
                          LobContributionsSecond,
                          OccupationalExpensesLeading,
                          OccupationalExpensesSecond,
                          OccupationalExpensesTravelCostsLeading,
                          OccupationalExpensesTravelCostsSecond,
                          OccupationalExpensesLunchOutCostsLeading,
                          OccupationalExpensesLunchOutCostsSecond,
                          OccupationalExpensesWeeklyStayCostsLeading,
                          OccupationalExpensesWeeklyStayCostsSecond,
                          OccupationalExpensesSecondIncomeLeading,
                          OccupationalExpensesSecondIncomeSecond,
                          OtherIncomeLeading,
                          OtherIncomeSecond,
                          SocialDeductionsLeading,
                          SocialDeductionsSecond,
                          OccupationalExpensesCorrectionCantonLeading,
                          OccupationalExpensesCorrectionFederalLeading,
                          OccupationalExpensesCorrectionCantonSecond,
                          OccupationalExpensesCorrectionFederalSecond,
                          OasiContributionsNonGainfulLeading,
                          OasiContributionsNonGainfulSecond,
                          IncomeDetailId
                        )
                    SELECT 
                          Id,
                          EmploymentGrossLeading,
                          EmploymentGrossSecond,
                          EmploymentNetLeading,
                          EmploymentNetSecond,
                          FamilyAllowancesLeading,
                          FamilyAllowancesSecond,
                          HasLobLeading,
                          HasLobSecond,
                          LobContributionsLeading,
                          LobContributionsSecond,
                          OccupationalExpensesLeading,
                          OccupationalExpensesSecond,
                          0,
                          0,
                          0,
                          0,
                          0,
                          0,
                          0,
                          0,
                          OtherIncomeLeading,
                          OtherIncomeSecond,
                          SocialDeductionsLeading,
                          SocialDeductionsSecond,
                          OccupationalExpensesCorrectionCantonLeading,
                          OccupationalExpensesCorrectionFederalLeading,
                          OccupationalExpensesCorrectionCantonSecond,
                          OccupationalExpensesCorrectionFederalSecond,
                          OasiContributionsNonGainfulLeading,
                          OasiContributionsNonGainfulSecond,
                          IncomeDetailId
                    FROM IncomeDetailPurchasesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailPurchasesOld";

                // The whole multi-statement text runs here. Any column named in the SELECT that is
                // missing from the old table makes the copy fail after the rename has already run.
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Downgrading the sqlite database is not supported
        /// </summary>
        /// <param name="commandFactory">database reference</param>
        public void Down(ICommandFactory commandFactory)
        {
            // Reverting below version 130 is not possible, and this exception is raised instead.
            throw new NotSupportedException();
        }
    }
}
