/*
 * Replaces the PartialRetirement table outright and rebuilds Employment with two new nullable
 * columns, FinalRetirementAge and EmploymentRate. Up runs the whole script through one command
 * from the factory, and Down throws. PartialRetirement is dropped without copying, so any rows it
 * held are gone. It is recreated empty, with a cascading foreign key to Employment and an index on
 * EmploymentId. Employment is then rebuilt by rename, create, copy and drop.
 */
using System;
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

[MigrationVersion(167)]
internal class Migration167 : IDbMigration
{
	public void Up(ICommandFactory commandFactory)
	{
		using var command = commandFactory.CreateCommand();
		// Existing Employment rows keep their Id and all earlier columns, while FinalRetirementAge
		// and EmploymentRate are filled with NULL, which both columns allow. For example, an
		// employment with GrossIncome 85000 comes back with the same income and no retirement age
		// or rate. The index drop names the main schema, so only that database's index is removed
		// before it is recreated.
		command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Drop Table if exists and create a new table with the correct structure
                    -- new columns FinalRetirmentAge and EmploymentRate
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    DROP TABLE IF EXISTS PartialRetirement;

                    CREATE TABLE PartialRetirement ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      EmploymentRate decimal(18,2) NULL,
                      EmploymentFrom INTEGER NOT NULL,
                      EmploymentId INTEGER NOT NULL,
                      FOREIGN KEY (EmploymentId) REFERENCES Employment (Id) ON DELETE CASCADE
                    );

                    DROP INDEX IF EXISTS 'main'.IX_FK_PartialRetirementEntity_Employment;
                    CREATE INDEX IX_FK_PartialRetirementEntity_Employment ON PartialRetirement(EmploymentId);


                    -- Rename current table
                    ALTER TABLE Employment RENAME TO EmploymentOld;

                    -- Create new table with correct structure
                    CREATE TABLE Employment ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      EmploymentType INTEGER NOT NULL,
                      Description text NULL,
                      CantonWorkplace INTEGER NULL,
                      EmploymentSince datetime NULL,
                      FinalRetirementAge INTEGER NULL,
                      GrossIncome decimal(18,2) NOT NULL,
                      ScaleWageContinuationType INTEGER NULL,
                      WageContinuationDays INTEGER NULL,
                      EmploymentRate decimal(18,2) NULL,
                      EarnedIncomeDetailsId INTEGER NOT NULL,
                      FOREIGN KEY (EarnedIncomeDetailsId) REFERENCES EarnedincomeDetails (Id) ON DELETE CASCADE
                                            );                    

                    -- Migrate data
                    INSERT INTO Employment ( 
                      Id,
                      EmploymentType,
                      Description,
                      CantonWorkplace,
                      EmploymentSince,
                      FinalRetirementAge,
                      GrossIncome,
                      ScaleWageContinuationType,
                      WageContinuationDays,
                      EmploymentRate,
                      EarnedIncomeDetailsId
                    )
                    SELECT 
                      Id,
                      EmploymentType,
                      Description,
                      CantonWorkplace,
                      EmploymentSince,
                      NULL,
                      GrossIncome,
                      ScaleWageContinuationType,
                      WageContinuationDays,
                      NULL,
                      EarnedIncomeDetailsId
                    FROM EmploymentOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS EmploymentOld;

                ";

		// The affected-row count is ignored, and a failing statement surfaces as an exception from
		// Up.
		_ = command.ExecuteNonQuery();
	}

	public void Down(ICommandFactory commandFactory)
	{
		// Reverting version 167 is not supported, so the dropped PartialRetirement rows cannot be
		// restored through this class.
		throw new NotSupportedException();
	}
}
