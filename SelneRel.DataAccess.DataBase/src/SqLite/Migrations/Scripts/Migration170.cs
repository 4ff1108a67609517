/*
 * Rebuilds the SQLite tables OasiNonGainfulCalculatorAssets and OasiNonGainfulCalculatorPensions
 * so that their TotalValueOverridden column accepts NULL. SQLite's ALTER TABLE cannot change a
 * column's nullability, so each table goes through the same four steps: rename the old table,
 * create the new one, copy the rows across, and drop the old table. Up sends the whole script
 * through one command made by the factory, and Down refuses to run.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

[MigrationVersion(170)]
internal class Migration170 : IDbMigration
{
    /// <summary>
    /// Builds one command that carries the whole multi-statement script, runs it, and returns
    /// nothing; the tables are changed only by the SQL's side effects.
    /// </summary>
    public void Up(ICommandFactory commandFactory)
    {
        // The using declaration disposes the command when Up returns, including when
        // ExecuteNonQuery throws.
        using var command = commandFactory.CreateCommand();
        // Each block must first rename the old table so the new table can take its name. The copy
        // lists Id explicitly so every row keeps its key and rows in other tables that point at it
        // still match. The INSERT and SELECT column lists pair up by position, so both must keep
        // the same order. Existing TotalValueOverridden values are copied unchanged; only rows
        // written later can store NULL there.
        command.CommandText = @"


                    --------------------------------------------------------------------------------------------------------
                    -- alter Column TotalValueOverridden to NULLABLE
                    --------------------------------------------------------------------------------------------------------
                    
                    ALTER TABLE OasiNonGainfulCalculatorAssets RENAME TO OasiNonGainfulCalculatorAssetsOld;

                    CREATE TABLE OasiNonGainfulCalculatorAssets ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      SavingsAccounts decimal(18,2) NOT NULL,
                      Securities decimal(18,2) NOT NULL,
                      AssetsWithUsufruct decimal(18,2) NULL,
                      RealEstateNetAssets decimal(18,2) NOT NULL,
                      TotalValueOverridden decimal(18,2) NULL,
                      OasiNonGainfulCalculatorId INTEGER NOT NULL,
                      FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );

                    INSERT INTO OasiNonGainfulCalculatorAssets 
                    (
                        Id,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    )
                    SELECT
                        Id,
                        SavingsAccounts,
                        Securities,
                        AssetsWithUsufruct,
                        RealEstateNetAssets,
                        TotalValueOverridden,
                        OasiNonGainfulCalculatorId
                    FROM OasiNonGainfulCalculatorAssetsOld;

                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorAssetsOld;              



                    ALTER TABLE OasiNonGainfulCalculatorPensions RENAME TO OasiNonGainfulCalculatorPensionsOld;

                    CREATE TABLE OasiNonGainfulCalculatorPensions ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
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
                      TotalValueOverridden decimal(18,2)  NULL,
                      OasiNonGainfulCalculatorId INTEGER NOT NULL,
                      FOREIGN KEY (OasiNonGainfulCalculatorId) REFERENCES OasiNonGainfulCalculators (Id) ON DELETE CASCADE
                    );

                    INSERT INTO OasiNonGainfulCalculatorPensions 
                    (
                        Id,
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
                    FROM OasiNonGainfulCalculatorPensionsOld;

                    DROP TABLE IF EXISTS OasiNonGainfulCalculatorPensionsOld;      
                ";
        // All the statements go out in a single call, and the script is written to run from top to
        // bottom with no parameters.
        command.ExecuteNonQuery();
    }

    public void Down(ICommandFactory commandFactory)
    {
        // Rolling back through this migration is not possible: any call to Down throws
        // NotSupportedException, and the rebuilt tables stay as they are.
        throw new System.NotSupportedException();
    }
}
