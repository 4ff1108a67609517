/*
 * Adds the two NOT NULL columns IsAccordingToLaw and WageContinousRate to the SQLite table
 * Employment. It rebuilds the table with a rename, create, copy and drop, and fills both new
 * columns with 1 for every row that already exists. Up runs the script in one command, and Down
 * throws.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts;

[MigrationVersion(172)]
internal class Migration172 : IDbMigration
{
    public void Up(ICommandFactory commandFactory)
    {
        using var command = commandFactory.CreateCommand();
        // The old table has no columns to copy for the two new ones, so the SELECT puts the
        // literal 1 in their positions. The columns are NOT NULL with no default, so a NULL there
        // would make the INSERT fail. For example, an old row with GrossIncome 80000 and
        // EmploymentRate 0.8 comes out with the same values plus IsAccordingToLaw = 1 and
        // WageContinousRate = 1. The literals must stay at the same positions as IsAccordingToLaw
        // and WageContinousRate in the INSERT list.
        command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- add Column IsAccordingToLaw
                    -- add Column WageContinousRate
                    --------------------------------------------------------------------------------------------------------
                    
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
                      IsAccordingToLaw boolean NOT NULL,
                      WageContinousRate decimal(18,2) NOT NULL,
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
                      IsAccordingToLaw,
                      WageContinousRate,
                      EarnedIncomeDetailsId
                    )
                    SELECT 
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
                      1,
                      1,
                      EarnedIncomeDetailsId
                    FROM EmploymentOld;


                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS EmploymentOld;

                ";
        // Runs all the statements together; if one of them fails, the exception comes back to the
        // caller of Up.
        command.ExecuteNonQuery();
    }

    public void Down(ICommandFactory commandFactory)
    {
        // Down is not supported, so rolling back below version 172 is impossible through this
        // class.
        throw new System.NotSupportedException();
    }
}
