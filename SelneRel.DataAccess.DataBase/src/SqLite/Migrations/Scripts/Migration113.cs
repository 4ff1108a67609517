/*
 * Upgrades the SQLite schema to version 113 by sending one multi-statement SQL script through a
 * single command from the supplied factory. Six existing tables (IncomeDomicileDatas,
 * IncomeDetailBusinesses, IncomeDetailPurchases, IncomeDetailRealEstates, IncomeDetailVarious and
 * IncomeDetailCorrections) are rebuilt with the same pattern. Each is renamed to an ...Old name,
 * recreated in its new shape under the original name, filled by copying rows across with their Id,
 * and the old copy is then dropped. Columns the old rows cannot supply are filled in the SELECT
 * list: IsForeignCountry, both OasiContributionsNonGainful columns and the three
 * OtherSocialDeductions columns get 0, and IncreaseInPropertyValueGain gets null. Four repartition
 * tables are also created, tied to IncomeTaxPayers or IncomeDetails by cascading foreign keys, and
 * the version 116 migration inserts default rows into them.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Add IsForeignCountry to IncomeDomicileDatas, new detail columns and repartition tables
    /// </summary>
    [MigrationVersion(113)]
    internal class Migration113 : IDbMigration
    {

        #region Methods

        /// <inheritdoc />
        public void Up(ICommandFactory commandFactory)
        {
            // The command comes from the factory and is disposed by the using block once the
            // script has run, including when execution throws.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Each rebuild depends on its order of steps: the rename frees the original name
                // for CREATE TABLE, and the INSERT ... SELECT must read the ...Old table before
                // DROP removes it. SELECT lists are positional, so each value must sit at the same
                // position as its column in the INSERT list. For example, in
                // IncomeDetailBusinesses the values 0, null, 0, null, null fill BusinessType,
                // RateOfReturnOnEquity, InterestsOnDebts, OpeningBalance and LiquidationBalance in
                // that order. Copying Id keeps existing keys, so rows elsewhere holding these ids
                // still match. The repartition tables use IF NOT EXISTS, so an existing table of
                // that name is left untouched.
                cmd.CommandText = $@"
                    --------------------------------------------------------------------------------------------------------
                    -- Add IsForeignCountry to IncomeDomicileDatas
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE IncomeDomicileDatas RENAME TO IncomeDomicilesDataOld;

                    -- Create new table with correct structure
                    CREATE TABLE IncomeDomicileDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      IsForeignCountry boolean NOT NULL,
                      CantonTypeValue INTEGER NOT NULL,
                      Municipality text NULL,
                      ZipCode INTEGER NOT NULL,
                      City text NULL,
                      ParishLeading text NULL,
                      ParisSecond text NULL,
                      IncomeDomicileId INTEGER NOT NULL,
                      FOREIGN KEY (IncomeDomicileId) REFERENCES IncomeDomiciles (Id) ON DELETE CASCADE
                    );                     

                    -- Migrate data
                    INSERT INTO IncomeDomicileDatas ( 
                       Id,
                       IsForeignCountry,
                       CantonTypeValue,
                       Municipality,
                       ZipCode,
                       City,
                       ParishLeading,
                       ParisSecond,
                       IncomeDomicileId
                    )
                    SELECT 
                       Id,
                       0,
                       CantonTypeValue,
                       Municipality,
                       ZipCode,
                       City,
                       ParishLeading,
                       ParisSecond,
                       IncomeDomicileId
                    FROM IncomeDomicilesDataOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDomicilesDataOld;




                    -- Create new table
                    CREATE TABLE IF NOT EXISTS IncomeTaxPayerRepartitionAssets
                    (
                       Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                       PerspectiveOfCanton INTEGER NOT NULL,
                       IncomeTaxPayerId INTEGER NOT NULL,
                       FOREIGN KEY (IncomeTaxPayerId) REFERENCES IncomeTaxPayers (Id) ON DELETE CASCADE
                    );

                    -- create new table
                    CREATE TABLE IF NOT EXISTS IncomeTaxPayerRepartitionIncome 
                    (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        ManualAllocationNetYieldAssetsOne decimal(18,2) NOT NULL,
                        ManualAllocationEarnedIncome decimal(18,2) NOT NULL,
                        ManualAllocationSocialDeductions decimal(18,2) NOT NULL,
                        IncomeTaxPayerId INTEGER NOT NULL,
                        FOREIGN KEY (IncomeTaxPayerId) REFERENCES IncomeTaxPayers (Id) ON DELETE CASCADE
                    );







                    -- Rename current table
                    ALTER TABLE IncomeDetailBusinesses  RENAME TO IncomeDetailBusinessesOld;

                     -- Create new table with correct structure
                    CREATE TABLE IncomeDetailBusinesses ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          Assets decimal(18,2) NOT NULL,
                          Description text NULL,
                          EndDate datetime NULL,
                          IsLeading boolean NOT NULL,
                          IsMain boolean NOT NULL,
                          OutsideCapital decimal(18,2) NOT NULL,
                          Profit decimal(18,2) NOT NULL,
                          StartDate datetime NULL,
                          HasLob boolean NOT NULL,
                          BusinessType INTEGER NOT NULL,
                          RateOfReturnOnEquity decimal(18,2) NULL,
                          InterestsOnDebts decimal(18,2) NOT NULL,
                          OpeningBalance decimal(18,2) NULL,
                          LiquidationBalance decimal(18,2) NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );                     

                    -- Migrate data
                    INSERT INTO IncomeDetailBusinesses ( 
                          Id,
                          Assets,
                          Description,
                          EndDate,
                          IsLeading,
                          IsMain,
                          OutsideCapital,
                          Profit,
                          StartDate,
                          HasLob,
                          BusinessType,
                          RateOfReturnOnEquity,
                          InterestsOnDebts,
                          OpeningBalance,
                          LiquidationBalance,
                          IncomeDetailId
                    )
                    SELECT 
                          Id,
                          Assets,
                          Description,
                          EndDate,
                          IsLeading,
                          IsMain,
                          OutsideCapital,
                          Profit,
                          StartDate,
                          HasLob,
                          0,
                          null,
                          0,
                          null,
                          null,
                          IncomeDetailId
                    FROM IncomeDetailBusinessesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailBusinessesOld;

                    



                    -- Rename current table
                    ALTER TABLE IncomeDetailPurchases  RENAME TO IncomeDetailPurchasesOld;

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
                          OtherIncomeLeading decimal(18,2) NOT NULL,
                          OtherIncomeSecond decimal(18,2) NOT NULL,
                          SocialDeductionsLeading decimal(18,2) NULL,
                          SocialDeductionsSecond decimal(18,2) NULL,
                          OccupationalExpensesCorrectionCanton decimal(18,2) NOT NULL,
                          OccupationalExpensesCorrectionFederal decimal(18,2) NOT NULL,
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
                          OtherIncomeLeading,
                          OtherIncomeSecond,
                          SocialDeductionsLeading,
                          SocialDeductionsSecond,
                          OccupationalExpensesCorrectionCanton,
                          OccupationalExpensesCorrectionFederal,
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
                          OtherIncomeLeading,
                          OtherIncomeSecond,
                          SocialDeductionsLeading,
                          SocialDeductionsSecond,
                          OccupationalExpensesCorrectionCanton,
                          OccupationalExpensesCorrectionFederal,
                          0,
                          0,
                          IncomeDetailId
                    FROM IncomeDetailPurchasesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailPurchasesOld;





                    -- Rename current table
                    ALTER TABLE IncomeDetailRealEstates RENAME TO IncomeDetailRealEstatesOld;

                     -- Create new table with correct structure
                    CREATE TABLE IncomeDetailRealEstates
                        ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          BuyDate datetime NULL,
                          CommercialPropertyValue decimal(18,2) NOT NULL,
                          ConstructionYear INTEGER NOT NULL,
                          Description text NULL,
                          ExpensesCanton decimal(18,2) NOT NULL,
                          ExpensesCantonLumpsum boolean NOT NULL,
                          ExpensesFederal decimal(18,2) NOT NULL,
                          ExpensesFederalLumpsum boolean NOT NULL,
                          IsBusiness boolean NOT NULL,
                          Mortgage decimal(18,2) NOT NULL,
                          MortgageInterests decimal(18,2) NOT NULL,
                          NotionalRentalValueCanton decimal(18,2) NOT NULL,
                          NotionalRentalValueFederal decimal(18,2) NOT NULL,
                          RealEstateTypeValue INTEGER NOT NULL,
                          RentalIncome decimal(18,2) NOT NULL,
                          SellDate datetime NULL,
                          TaxablePropertyValue decimal(18,2) NOT NULL,
                          IncreaseInPropertyValueGain decimal(18,2) NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );                     

                    -- Migrate data
                    INSERT INTO IncomeDetailRealEstates 
                        ( 
                          Id,
                          BuyDate,
                          CommercialPropertyValue,
                          ConstructionYear,
                          Description,
                          ExpensesCanton,
                          ExpensesCantonLumpsum,
                          ExpensesFederal,
                          ExpensesFederalLumpsum,
                          IsBusiness,
                          Mortgage,
                          MortgageInterests,
                          NotionalRentalValueCanton,
                          NotionalRentalValueFederal,
                          RealEstateTypeValue,
                          RentalIncome,
                          SellDate,
                          TaxablePropertyValue,
                          IncreaseInPropertyValueGain,
                          IncomeDetailId
                        )
                    SELECT 
                          Id,
                          BuyDate,
                          CommercialPropertyValue,
                          ConstructionYear,
                          Description,
                          ExpensesCanton,
                          ExpensesCantonLumpsum,
                          ExpensesFederal,
                          ExpensesFederalLumpsum,
                          IsBusiness,
                          Mortgage,
                          MortgageInterests,
                          NotionalRentalValueCanton,
                          NotionalRentalValueFederal,
                          RealEstateTypeValue,
                          RentalIncome,
                          SellDate,
                          TaxablePropertyValue,
                          null,
                          IncomeDetailId
                    FROM IncomeDetailRealEstatesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailRealEstatesOld;







                    -- Rename current table
                    ALTER TABLE IncomeDetailVarious RENAME TO IncomeDetailVariousOld;

                     -- Create new table with correct structure
                    CREATE TABLE IncomeDetailVarious
                        ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          AlimoniesPayed decimal(18,2) NOT NULL,
                          AlimoniesReceived decimal(18,2) NOT NULL,
                          DonationsCharity decimal(18,2) NOT NULL,
                          DonationsPoliticalParties decimal(18,2) NOT NULL,
                          HandicapExpenses decimal(18,2) NOT NULL,
                          HealthExpenses decimal(18,2) NOT NULL,
                          HealthInsurancePrimes decimal(18,2) NOT NULL,
                          OtherInsurancePrimes decimal(18,2) NOT NULL,
                          Payment3ALeading decimal(18,2) NOT NULL,
                          Payment3ASecond decimal(18,2) NOT NULL,
                          Payment3BLeading decimal(18,2) NOT NULL,
                          Payment3BSecond decimal(18,2) NOT NULL,
                          PaymentLobLeading decimal(18,2) NOT NULL,
                          PaymentLobSecond decimal(18,2) NOT NULL,
                          AssistanceReceived decimal(18,2) NOT NULL,
                          InsuranceDeductionsLumpsum boolean NOT NULL,
                          AssistancePayed decimal(18,2) NOT NULL,
                          CareOfInfantsCanton decimal(18,2) NOT NULL,
                          CareOfInfantsFederal decimal(18,2) NOT NULL,
                          OtherPaymentsCanton decimal(18,2) NOT NULL,
                          OtherPaymentsFederal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsFederal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsCantonal decimal(18,2) NOT NULL,
                          OtherSocialDeductionsAssets decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );                     

                    -- Migrate data
                    INSERT INTO IncomeDetailVarious 
                        ( 
                          Id,
                          AlimoniesPayed,
                          AlimoniesReceived,
                          DonationsCharity,
                          DonationsPoliticalParties,
                          HandicapExpenses,
                          HealthExpenses,
                          HealthInsurancePrimes,
                          OtherInsurancePrimes,
                          Payment3ALeading,
                          Payment3ASecond,
                          Payment3BLeading,
                          Payment3BSecond,
                          PaymentLobLeading,
                          PaymentLobSecond,
                          AssistanceReceived,
                          InsuranceDeductionsLumpsum,
                          AssistancePayed,
                          CareOfInfantsCanton,
                          CareOfInfantsFederal,
                          OtherPaymentsCanton,
                          OtherPaymentsFederal,
                          OtherSocialDeductionsFederal,
                          OtherSocialDeductionsCantonal,
                          OtherSocialDeductionsAssets,
                          IncomeDetailId
                        )
                    SELECT 
                         Id,
                          AlimoniesPayed,
                          AlimoniesReceived,
                          DonationsCharity,
                          DonationsPoliticalParties,
                          HandicapExpenses,
                          HealthExpenses,
                          HealthInsurancePrimes,
                          OtherInsurancePrimes,
                          Payment3ALeading,
                          Payment3ASecond,
                          Payment3BLeading,
                          Payment3BSecond,
                          PaymentLobLeading,
                          PaymentLobSecond,
                          AssistanceReceived,
                          InsuranceDeductionsLumpsum,
                          AssistancePayed,
                          CareOfInfantsCanton,
                          CareOfInfantsFederal,
                          OtherPaymentsCanton,
                          OtherPaymentsFederal,
                          0,
                          0,
                          0,
                          IncomeDetailId
                    FROM IncomeDetailVariousOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailVariousOld;





                 -- create new table
                    CREATE TABLE IF NOT EXISTS IncomeDetailRepartitionAssets 
                    (
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          ManualAllocationAssetsTotal decimal(18,2) NOT NULL,
                          ManualAllocationNetAssets decimal(18,2) NOT NULL,
                          ManualAllocationTaxableAssets decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                    );

                    -- create new table
                    CREATE TABLE IF NOT EXISTS IncomeDetailRepartitionIncome 
                    (
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          ManualAllocationNetYieldAssetsOne decimal(18,2) NOT NULL,
                          ManualAllocationFirstRepartitionInterestsOnDebt decimal(18,2) NOT NULL,
                          ManualAllocationNetYieldAssetsTwo decimal(18,2) NOT NULL,
                          ManualAllocationEarnedIncome decimal(18,2) NOT NULL,
                          ManualAllocationPureIncome decimal(18,2) NOT NULL,
                          ManualAllocationPureIncomeBusiness decimal(18,2) NOT NULL,
                          ManualAllocationPureIncomeRealestate decimal(18,2) NOT NULL,
                          ManualAllocationSocialDeductions decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                    );






                    -- Rename current table
                    ALTER TABLE IncomeDetailCorrections RENAME TO IncomeDetailCorrectionsOld;

                     -- Create new table with correct structure
                   CREATE TABLE IncomeDetailCorrections
                        ( 
                          Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                          Description text NULL,
                          ValueIncomeCanton decimal(18,2) NOT NULL,
                          ValueIncomeFederal decimal(18,2) NOT NULL,
                          IncomeDetailId INTEGER NOT NULL,
                          FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                        );

                    -- Migrate data
                    INSERT INTO IncomeDetailCorrections 
                        ( 
                          Id,
                          Description,
                          ValueIncomeCanton,
                          ValueIncomeFederal,
                          IncomeDetailId
                        )
                    SELECT 
                          Id,
                          Description,
                          ValueIncomeCanton,
                          ValueIncomeFederal,
                          IncomeDetailId
                    FROM IncomeDetailCorrectionsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailCorrectionsOld;";
                // All statements go through one ExecuteNonQuery call, and the row count it returns
                // is not used. The script has no BEGIN or COMMIT of its own, so whether a failure
                // part way through leaves earlier tables renamed or rebuilt depends on how the
                // caller runs the migration. The string is interpolated but has no holes, so any
                // literal brace added to the SQL must be doubled.
                cmd.ExecuteNonQuery();
            }
        }

        /// <inheritdoc />
        public void Down(ICommandFactory commandFactory)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
