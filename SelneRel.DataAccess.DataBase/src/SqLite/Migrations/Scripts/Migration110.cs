/*
 * Adds a NOT NULL TotalValueOverridden column to both OasiNonGainfulCalculatorPensions and
 * OasiNonGainfulCalculatorAssets by rebuilding each table. Each table is renamed aside, recreated
 * under its original name with the new definition, filled from the renamed copy and then dropped.
 * The two rebuilds are independent and run one after the other in a single script through one
 * command. Existing rows receive 0 in the new column. Down is not supported.
 */
using System.Data.Common;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Marks this class as migration step 110.
    /// </summary>
    [MigrationVersion(110)]
    class Migration110 : IDbMigration
    {
        /// <summary>
        /// Applies both table rebuilds. Once the script completes, the old data exists only in the
        /// new tables.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // The command is disposed when the block exits, whether the script succeeds or throws.
            using (DbCommand c = commandFactory.CreateCommand())
            {
                // Each existing row gets the literal 0 for TotalValueOverridden, placed in the
                // SELECT at the same position the column list gives that column. For example, a
                // pension row with TotalValue 1200 is copied as 1200 with TotalValueOverridden 0.
                // Because values match by position, moving an entry in one list without the other
                // shifts values into the wrong columns. Ids and OasiNonGainfulCalculatorId are
                // copied unchanged, so links to the calculators survive. When foreign-key
                // enforcement is on, deleting a calculator removes its rows. In each block the
                // rename must come before CREATE TABLE, and the copy before the drop. An old row
                // with NULL in a column now declared NOT NULL, such as Pensions or
                // SavingsAccounts, makes that INSERT fail; AssetsWithUsufruct stays nullable.
                c.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Add column TotalValueOverridden to Oasi non gainful assets and pensions
                    --------------------------------------------------------------------------------------------------------


                    -- Rename current table
                    ALTER TABLE OasiNonGainfulCalculatorPensions RENAME TO OasiNonGainfulCalculatorPensionsOld;

                    -- Create new table with correct structure
                    CREATE TABLE OasiNonGainfulCalculatorPensions ( 
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        PeriodStart datetime NULL,
                        PeriodEnd datetime NULL,
                        TotalValue decimal(18,2) NOT NULL,
                        Pensions decimal(18,2) NOT NULL,
                        Alimonies decimal(18,2) NOT NULL,
                        PensionsDependentChildren decimal(18,2) NOT NULL,
                        DailyAllowancesSichnessAccident decimal(18,2) NOT NULL,
                        Scholarships decimal(18,2) NOT NULL,
                        RentValueApptFreeOfCharge decimal(18,2) NOT NULL,
                        RegularAllocation decimal(18,2) NOT NULL,
                        StopGapAnnuity decimal(18,2) NOT NULL,
                        UnemploymentBenefits decimal(18,2) NOT NULL,
                        BusinessIncomeOutsideCh decimal(18,2) NOT NULL,
                        TotalValueOverridden decimal(18,2) NOT NULL,
                        OasiNonGainfulCalculatorId INTEGER NOT NULL,
                        FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );                        

                    -- Migrate data
                    INSERT INTO OasiNonGainfulCalculatorPensions ( 
                        Id,
                        PeriodStart,
                        PeriodEnd,
                        TotalValue,
                        Pensions,
                        Alimonies,
                        PensionsDependentChildren,
                        DailyAllowancesSichnessAccident,
                        Scholarships,
                        RentValueApptFreeOfCharge,
                        RegularAllocation,
                        StopGapAnnuity,
                        UnemploymentBenefits,
                        BusinessIncomeOutsideCh,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    )
                    SELECT 
                        Id,
                        PeriodStart,
                        PeriodEnd,
                        TotalValue,
                        Pensions,
                        Alimonies,
                        PensionsDependentChildren,
                        DailyAllowancesSichnessAccident,
                        Scholarships,
                        RentValueApptFreeOfCharge,
                        RegularAllocation,
                        StopGapAnnuity,
                        UnemploymentBenefits,
                        BusinessIncomeOutsideCh,
                        0,
                        OasiNonGainfulCalculatorId
                    FROM OasiNonGainfulCalculatorPensionsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorPensionsOld;






                    -- Rename current table
                    ALTER TABLE OasiNonGainfulCalculatorAssets RENAME TO OasiNonGainfulCalculatorAssetsOld;

                    -- Create new table with correct structure
                    CREATE TABLE OasiNonGainfulCalculatorAssets ( 
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        ReportingDate datetime NULL,
                        TotalValue decimal(18,2) NOT NULL,
                        SavingsAccounts decimal(18,2) NOT NULL,
                        Securities decimal(18,2) NOT NULL,
                        AssetsWithUsufruct decimal(18,2) NULL,
                        RealEstateNetAssets decimal(18,2) NOT NULL,
                        TotalValueOverridden decimal(18,2) NOT NULL,
                        OasiNonGainfulCalculatorId INTEGER NOT NULL,
                        FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );                    

                    -- Migrate data
                    INSERT INTO OasiNonGainfulCalculatorAssets ( 
                        Id,
                        ReportingDate,
                        TotalValue,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    )
                    SELECT 
                        Id,
                        ReportingDate,
                        TotalValue,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        0,
                        OasiNonGainfulCalculatorId
                    FROM OasiNonGainfulCalculatorAssetsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorAssetsOld;
                    ";

                // The scalar result is discarded; the call is made only to run both rebuilds.
                c.ExecuteScalar();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Always throws, so the added columns cannot be removed through this class.
            throw new System.NotSupportedException();
        }
    }
}
