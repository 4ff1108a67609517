/*
 * Migration step 102 rebuilds LobCalculatorDatas so that CapitalReferenceDate accepts NULL. It
 * renames the table, creates it anew, copies the rows and drops the renamed copy, since SQLite
 * cannot alter an existing column's constraints. MigrationManager applies it after 101 and records
 * 102 once Up returns.
 */
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  [MigrationVersion(102)]
  internal class Migration102 : IDbMigration
  {
    public void Up(ICommandFactory commandFactory)
    {
      using (var cmd = commandFactory.CreateCommand()) {
        // Every row is copied with its Id, so the key values and each row's LobCalculatorId link
        // are kept. The rebuilt foreign key keeps ON DELETE CASCADE, so deleting a LobCalculators
        // row also deletes its data rows when foreign key enforcement is on.
        cmd.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- Change column type of LobCalculatorDatas.CapitalReferenceDate to Nullable
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE LobCalculatorDatas RENAME TO LobCalculatorDatasOld;

                    -- Create new table with correct structure
                    CREATE TABLE LobCalculatorDatas ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      IsLeading boolean NOT NULL,
                      GrossSalary decimal(18,2) NOT NULL,
                      RetirementAge INTEGER NOT NULL,
                      CapitalReferenceDate datetime NULL,
                      CapitalAmountLob decimal(18,2) NOT NULL,
                      CapitalAmountAbove decimal(18,2) NOT NULL,
                      LobCalculatorId INTEGER NOT NULL,
                      FOREIGN KEY (LobCalculatorId) REFERENCES LobCalculators (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO LobCalculatorDatas(
                       Id,
                       IsLeading,
                       GrossSalary,
                       RetirementAge,
                       CapitalReferenceDate,
                       CapitalAmountLob,
                       CapitalAmountAbove,
                       LobCalculatorId
                    )
                    SELECT 
                       Id,
                       IsLeading,
                       GrossSalary,
                       RetirementAge,
                       CapitalReferenceDate,
                       CapitalAmountLob,
                       CapitalAmountAbove,
                       LobCalculatorId
                    FROM LobCalculatorDatasOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS LobCalculatorDatasOld;";
        // If any statement fails, the exception leaves Up and MigrationManager.Update rolls back
        // the whole transaction, including the rename.
        cmd.ExecuteScalar();
      }
    }

    /// <summary>
    /// Not called by MigrationManager, which only moves forward.
    /// </summary>
    public void Down(ICommandFactory commandFactory)
    {
      // not required
    }
  }
}
