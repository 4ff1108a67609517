/*
 * Adds the nullable ShareOfPropertyOccupiedByOwner column to IncomeDetailRealEstates, placed after
 * IncomeDetailId and before the foreign key constraint, by rebuilding the table. The script
 * renames the existing table to IncomeDetailRealEstatesOld, creates the new layout, copies every
 * row with NULL in the new column, then drops the old table. Up runs the whole script through one
 * command and a single ExecuteNonQuery call.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	/// <summary>
	/// The rename needs the name IncomeDetailRealEstatesOld to be free beforehand, and the SELECT
	/// needs every listed column in the current table. The script therefore fits only a schema that
	/// has not yet received this change.
	/// </summary>
	[MigrationVersion(200)]

	internal class Migration200 : IDbMigration
	{
		public void Up(ICommandFactory commandFactory)
		{
			// The using block disposes the command whether ExecuteNonQuery succeeds or throws.
			using (DbCommand command = commandFactory.CreateCommand())
			{
				// Unlike the table definition, the INSERT list names
				// ShareOfPropertyOccupiedByOwner before IncomeDetailId. SQLite matches values to
				// columns by their position in the INSERT list, not in the table, so the SELECT's
				// NULL, twenty-first of twenty-two, fills ShareOfPropertyOccupiedByOwner and the
				// last value fills IncomeDetailId. Swapping only one of the two lists would put
				// the parent key into the share column and NULL into the NOT NULL IncomeDetailId,
				// and the insert would fail.
				command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field ShareOfPropertyOccupiedByOwner for Realestate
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
                          IncomeDetailId INTEGER NOT NULL,
                          ShareOfPropertyOccupiedByOwner decimal(18,2) NULL,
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
                          NULL,
                          IncomeDetailId
                    FROM IncomeDetailRealEstatesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailRealEstatesOld;";
				// Most copied columns are NOT NULL, so an old row with NULL in, say, Mortgage or
				// ConstructionYear makes this call throw. Id values are carried over, so each real
				// estate row keeps its key, and deleting its IncomeDetails parent still cascades
				// to it where foreign keys are enforced.
				command.ExecuteNonQuery();
			}
		}

		public void Down(ICommandFactory commandFactory)
		{
			throw new NotImplementedException();
		}
	}
}
