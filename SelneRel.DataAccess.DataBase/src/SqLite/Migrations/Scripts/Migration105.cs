/*
 * Migration step 105 drops four tables and rebuilds ProfitCapitalDomicile with the seven listed
 * columns. Rows are copied with their Id, so existing keys and the ProfitCapitalTaxPayerId link
 * survive. MigrationManager runs it after 104 in the same transaction and records version 105 when
 * Up returns.
 */
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  [MigrationVersion(105)]
  internal class Migration105 : IDbMigration
  {
    public void Up(ICommandFactory commandFactory)
    {
      using (var cmd = commandFactory.CreateCommand()) {
        // IF EXISTS turns each drop into a no-op when the table is absent, so databases that never
        // had one of these tables still migrate. The drops do not depend on the rebuild that
        // follows. The rebuild renames before creating because the original name must be free.
        cmd.CommandText = @"
                    ---------------------------------------------------------------------------------------------------------
                    -- Delete unused tables
                    ---------------------------------------------------------------------------------------------------------                    

                    DROP TABLE IF EXISTS DomicileDatas;
                    DROP TABLE IF EXISTS ProfitCapitalDetails1;
                    DROP TABLE IF EXISTS LossCarriedForwards;
                    DROP TABLE IF EXISTS ProfitCapitalTaxableValues1;

                    ---------------------------------------------------------------------------------------------------------
                    -- Update ProfitCapitalDomicile table
                    ---------------------------------------------------------------------------------------------------------
                    
                    -- Rename current table
                    ALTER TABLE ProfitCapitalDomicile RENAME TO ProfitCapitalDomicileOld;

                    CREATE TABLE ProfitCapitalDomicile ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      StartDate datetime NOT NULL,
                      EndDate datetime NOT NULL,
                      IsMainTaxDomicile boolean NOT NULL,
                      Sequence INTEGER NOT NULL,
                      DomicileType INTEGER NOT NULL,
                      ProfitCapitalTaxPayerId INTEGER NOT NULL,
                      FOREIGN KEY (ProfitCapitalTaxPayerId) REFERENCES ProfitCapitalTaxPayer (Id) ON DELETE CASCADE
                    );     

                    -- Migrate data
                    INSERT INTO ProfitCapitalDomicile(
                      Id,
                      StartDate,
                      EndDate,
                      IsMainTaxDomicile,
                      Sequence,
                      DomicileType,
                      ProfitCapitalTaxPayerId
                    )
                    SELECT 
                      Id,
                      StartDate,
                      EndDate,
                      IsMainTaxDomicile,
                      Sequence,
                      DomicileType,
                      ProfitCapitalTaxPayerId
                    FROM ProfitCapitalDomicileOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS ProfitCapitalDomicileOld;
                    ";
        // A failing statement propagates out of Up. Because the drops ran in the same transaction,
        // MigrationManager's rollback restores those tables too.
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// MigrationManager has no downgrade path, so this stays empty.
    /// </summary>
    public void Down(ICommandFactory commandFactory)
    {
      // not required
    }
  }
}
