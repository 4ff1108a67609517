/*
 * Rebuilds three SQLite tables so that each gains a new column while every existing row keeps its
 * values and its Id. For IncomeDomicileTaxableValues, IncomeDetailRepartitionAssets and
 * IncomeDetailPurchases in turn, the script renames the live table to a name ending in Old. It
 * then creates a fresh table under the original name with the new layout, copies the rows across
 * with explicit column lists, and drops the Old copy. Up builds one command from the supplied
 * factory, loads the whole script into it and runs it with a single call, so the three rebuilds
 * happen in the order written.
 */
using System.Data.Common;
using SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// New version for new database \SelneRel\2026\QuaveViaDb.sqlite
    /// - new version for changing calculation for income assetses
    /// - new version for new field ReparitionFactor
    /// - new fields OccupationalExpensesLumpsumLeading, OccupationalExpensesLumpsumSecond
    /// </summary>
    [MigrationVersion(132)]
    internal class Migration132 : IDbMigration
    {
        /// <summary>
        /// Up assumes all three tables exist and still hold every column its SELECT lists name,
        /// because each INSERT reads the old columns by name and fails on any that is missing.
        /// Copied rows must also satisfy the new NOT NULL declarations. An old row holding NULL in,
        /// say, DiffAmountIncome or EmploymentGrossLeading makes that INSERT fail. The method opens
        /// no transaction of its own, so whether a failure part way through leaves the earlier
        /// rebuilds in place depends on how the caller runs it.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The using block disposes the command once the script has run or thrown. All nine
            // statements go through this one command, so no second command object is needed
            // between the rebuild steps.
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Each rebuild keeps its order for a reason. The rename frees the original name so
                // CREATE TABLE can reuse it, and the INSERT must run before the DROP or the rows
                // are lost. The DROP comes last, which also frees the Old name for any later
                // rebuild of the same table. INSERT and SELECT lists pair by position, not by
                // name: the seventeenth SELECT item, Null, lands in MovablePropertyIncome, and the
                // Null in the second block lands in RepartitionFactor. Copying Id explicitly means
                // a value that named a row before the rebuild still names the same row after it.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field:
                    --   movable property income
                    --   RepartitionFactor
                    --   OccupationalExpensesLumpsumLeading, OccupationalExpensesLumpsumSecond
                    --------------------------------------------------------------------------------------------------------

                     -- Rename current table
                    ALTER TABLE IncomeDomicileTaxableValues RENAME TO IncomeDomicileTaxableValuesOld;

                     -- Create new table with correct structure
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
                      SecondIncome decimal(18,2) NULL,
                      MovablePropertyIncome decimal(18,2) NULL,
                      IncomeDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (IncomeDomicileId) REFERENCES IncomeDomiciles (Id) ON DELETE CASCADE
                    );                  

                    -- Migrate data
                    INSERT INTO IncomeDomicileTaxableValues (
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
                      SecondIncome,
                      MovablePropertyIncome,
                      IncomeDomicileId)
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
                      SecondIncome,
                      Null,
                      IncomeDomicileId
                    FROM IncomeDomicileTaxableValuesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDomicileTaxableValuesOld;





                 -- Rename current table
                    ALTER TABLE IncomeDetailRepartitionAssets RENAME TO IncomeDetailRepartitionAssetsOld;

                    -- Create new table with correct structure
                    CREATE TABLE IncomeDetailRepartitionAssets ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        ManualAllocationAssetsTotal decimal(18,2) NOT NULL,
                        ManualAllocationNetAssets decimal(18,2) NOT NULL,
                        ManualAllocationTaxableAssets decimal(18,2) NOT NULL,
                        RepartitionFactor decimal(18,2) NULL,
                        IncomeDetailId INTEGER NOT NULL,
                        FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                    );                    

                    -- Migrate data
                    INSERT INTO IncomeDetailRepartitionAssets ( 
                        Id,
                        ManualAllocationAssetsTotal,
                        ManualAllocationNetAssets,
                        ManualAllocationTaxableAssets,
                        RepartitionFactor,
                        IncomeDetailId
                    )
                    SELECT 
                        Id,
                        ManualAllocationAssetsTotal,
                        ManualAllocationNetAssets,
                        ManualAllocationTaxableAssets,
                        NULL,
                        IncomeDetailId
                    FROM IncomeDetailRepartitionAssetsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailRepartitionAssetsOld;





                -- Rename current table
                    ALTER TABLE IncomeDetailPurchases RENAME TO IncomeDetailPurchasesOld;

                    -- Create new table with correct structure
                    CREATE TABLE IncomeDetailPurchases ( 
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
                      OccupationalExpensesLumpsumLeading boolean NOT NULL,
                      OccupationalExpensesLumpsumSecond boolean NOT NULL,
                      IncomeDetailId INTEGER NOT NULL,
                      FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                    );                    

                    -- Migrate data
                    INSERT INTO IncomeDetailPurchases ( 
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
                      OccupationalExpensesLumpsumLeading,
                      OccupationalExpensesLumpsumSecond,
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
                      1,
                      1,
                      IncomeDetailId
                    FROM IncomeDetailPurchasesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailPurchasesOld;";

                // ExecuteNonQuery runs the whole multi-statement text, and the row count it
                // returns is not read. In the third block, the two literal 1 values fill
                // OccupationalExpensesLumpsumLeading and OccupationalExpensesLumpsumSecond, which
                // are NOT NULL booleans, so every copied purchase row starts with both flags set.
                // For example, a row with Id 7 keeps Id 7 and reads 1 in both new columns. SQLite
                // gives boolean and decimal(18,2) columns NUMERIC affinity and does not enforce
                // the (18,2) precision, so copied values are not checked against it.
                command.ExecuteNonQuery();
            }
        }
    }
}
