/*
 * Migration 202 adds a nullable ShareOfPropertyPerson1 column to IncomeDetailRealEstates by
 * rebuilding the table. One script renames the old table, creates the new one with the full column
 * list, copies every row across with NULL in the new column, and drops the old table. Up runs that
 * script as a single command from the supplied factory. Down is not supported, so this migration
 * cannot be reverted through it.
 */
using System;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(202)]
    internal class Migration202 : IDbMigration
    {
        /// <summary>
        /// The command comes from the factory, which supplies the connection and any transaction
        /// the caller set up, as Restore does.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (DbCommand command = commandFactory.CreateCommand())
            {
                // Ids are copied explicitly, so rows keep the keys that other tables point at. The
                // INSERT and SELECT column lists match by position, and the NULL literal sits in
                // ShareOfPropertyPerson1's slot. For example, a row with
                // ShareOfPropertyOccupiedByOwner 50.00 keeps 50.00 and gets NULL for the new
                // share. The recreated table redeclares the foreign key to IncomeDetails with ON
                // DELETE CASCADE, so deleting an income detail also removes its real estate rows.
                // IF EXISTS keeps the final drop from failing when the old table is already gone.
                command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New fields ShareOfPropertyPerson1 for Realestate
                    --------------------------------------------------------------------------------------------------------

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
                          GroundRent decimal(18,2) NOT NULL,
                          NotionalRentalValueCanton decimal(18,2) NOT NULL,
                          NotionalRentalValueFederal decimal(18,2) NOT NULL,
                          RealEstateTypeValue INTEGER NOT NULL,
                          RentalIncome decimal(18,2) NOT NULL,
                          SellDate datetime NULL,
                          TaxablePropertyValue decimal(18,2) NOT NULL,
                          IncreaseInPropertyValueGain decimal(18,2) NULL,
                          ShareOfPropertyOccupiedByOwner decimal(18,2) NULL,
                          ShareOfPropertyPerson1 decimal(18,2) NULL,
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
                          GroundRent,
                          NotionalRentalValueCanton,
                          NotionalRentalValueFederal,
                          RealEstateTypeValue,
                          RentalIncome,
                          SellDate,
                          TaxablePropertyValue,
                          IncreaseInPropertyValueGain,
                          ShareOfPropertyOccupiedByOwner,
                          ShareOfPropertyPerson1,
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
                          GroundRent,
                          NotionalRentalValueCanton,
                          NotionalRentalValueFederal,
                          RealEstateTypeValue,
                          RentalIncome,
                          SellDate,
                          TaxablePropertyValue,
                          IncreaseInPropertyValueGain,
                          ShareOfPropertyOccupiedByOwner,
                          NULL,
                          IncomeDetailId
                    FROM IncomeDetailRealEstatesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailRealEstatesOld;";

                // ExecuteNonQuery runs all the statements in the text in one call, in the order
                // written.
                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Down always throws NotSupportedException, so this migration has no downgrade path.
            throw new NotSupportedException();
        }
    }
}
