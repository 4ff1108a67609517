/*
 * Adds the nullable integer column YearOfFirstTimePropertyPurchase to Persons, placed just before
 * FamilyId. The script renames Persons to PersonsOld, creates Persons with the new layout, copies
 * each row and drops PersonsOld. One command carries the whole script and one ExecuteNonQuery runs
 * it. Copied persons get NULL in the new column and keep their Id, name, contact and employer
 * data.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
	/// <summary>
	/// The SELECT reads every column it names from the current Persons table, and the rename needs
	/// PersonsOld to be free. The script only fits a schema that does not yet have the new column.
	/// </summary>
	[MigrationVersion(201)]

	internal class Migration201 : IDbMigration
	{
		public void Up(ICommandFactory commandFactory)
		{
			using (DbCommand command = commandFactory.CreateCommand())
			{
				// Both lists put YearOfFirstTimePropertyPurchase second to last, so the SELECT's
				// NULL lands there, and FamilyId, last in both lists, keeps each person's family.
				// LeadingPerson and FamilyId are NOT NULL and must hold values in every old row.
				// EmployerZip and Zip are declared smallint, which in SQLite gives only integer
				// affinity and no range limit. Where foreign keys are enforced, deleting a
				// Families row removes its persons through the cascade.
				command.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- Add New field YearOfFirstTimePropertyPurchase for Persons
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE Persons RENAME TO PersonsOld;

                     -- Create new table with correct structure
                    CREATE TABLE Persons ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      LeadingPerson boolean NOT NULL,
                      FirstName text NULL,
                      LastName text NULL,
                      DateOfBirth datetime NULL,
                      GenderValue INTEGER NULL,
                      CivilStateValue INTEGER NULL,
                      DenominationValue INTEGER NULL,
                      Employer text NULL,
                      EmployerCity text NULL,
                      EmployerZip smallint NULL,
                      Street text NULL,
                      Zip smallint NULL,
                      City text NULL,
                      PhonePrivate text NULL,
                      PhoneBusiness text NULL,
                      FaxPrivate text NULL,
                      FaxBusiness text NULL,
                      PhoneMobile text NULL,
                      OasiNumber text NULL,
                      YearOfFirstTimePropertyPurchase INTEGER NULL,
                      FamilyId INTEGER NOT NULL,
                      FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO Persons 
                        ( 
                          Id,
                          LeadingPerson,
                          FirstName,
                          LastName,
                          DateOfBirth,
                          GenderValue,
                          CivilStateValue,
                          DenominationValue,
                          Employer,
                          EmployerCity,
                          EmployerZip,
                          Street,
                          Zip,
                          City,
                          PhonePrivate,
                          PhoneBusiness,
                          FaxPrivate,
                          FaxBusiness,
                          PhoneMobile,
                          OasiNumber,                          
                          YearOfFirstTimePropertyPurchase,
                          FamilyId
                        )
                    SELECT 
                          Id,
                          LeadingPerson,
                          FirstName,
                          LastName,
                          DateOfBirth,
                          GenderValue,
                          CivilStateValue,
                          DenominationValue,
                          Employer,
                          EmployerCity,
                          EmployerZip,
                          Street,
                          Zip,
                          City,
                          PhonePrivate,
                          PhoneBusiness,
                          FaxPrivate,
                          FaxBusiness,
                          PhoneMobile,
                          OasiNumber,                          
                          NULL,
                          FamilyId
                        from PersonsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS PersonsOld;";
				// A NULL in a NOT NULL column of any old row, or a missing source column, surfaces
				// here as an exception from ExecuteNonQuery.
				command.ExecuteNonQuery();
			}
		}

		public void Down(ICommandFactory commandFactory)
		{
			throw new NotImplementedException();
		}
	}
}
