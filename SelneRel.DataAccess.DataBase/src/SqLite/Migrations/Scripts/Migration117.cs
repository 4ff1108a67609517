/*
 * Adds a non-null IsSelfHabitated column to RealestateSaleDomiciles in one SQL batch. The table is
 * renamed to RealestateSaleDomicilesOld, recreated under the original name, filled by copying
 * every row with its Id, and the old table is then dropped.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Add new property IsSelfHabitated to RealestateSaleDomiciles
    /// </summary>
    [MigrationVersion(117)]
    internal class Migration117 : IDbMigration
    {

        #region Methods

        /// <inheritdoc />
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Existing rows are copied with IsSelfHabitated set to 1 because the new column is
                // NOT NULL and the old table has nothing to copy into it. In the new table only
                // TaxPayer_Id carries a foreign key, with NO ACTION on delete;
                // RealestateSaleTaxPayerId is copied as a plain NOT NULL integer. The INSERT and
                // SELECT lists are positional and must stay aligned.
                cmd.CommandText = $@"

                    --------------------------------------------------------------------------------------------------------
                    -- Add RealestateSaleDomiciles from RealestateSaleDomicilesOld
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateSaleDomiciles RENAME TO RealestateSaleDomicilesOld;

                    -- Create new table with correct structure

                    CREATE TABLE RealestateSaleDomiciles ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      SaleDate datetime NOT NULL,
                      Sequence INTEGER NOT NULL,
                      IsSelfHabitated boolean NOT NULL,
                      RealestateSaleTaxPayerId INTEGER NOT NULL,
                      TaxPayer_Id INTEGER NULL,
                      FOREIGN KEY (TaxPayer_Id) REFERENCES RealestateSaleTaxPayers (Id) ON DELETE NO ACTION
                    );

                    -- Migrate data
                    INSERT INTO RealestateSaleDomiciles ( 
                      Id,
                      SaleDate,
                      Sequence,
                      IsSelfHabitated,
                      RealestateSaleTaxPayerId,
                      TaxPayer_Id
                    )
                    SELECT 
                      Id,
                      SaleDate,
                      Sequence,
                      1,
                      RealestateSaleTaxPayerId,
                      TaxPayer_Id
                    FROM RealestateSaleDomicilesOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleDomicilesOld;";
                // ExecuteScalar runs the batch and its return value is discarded, so it serves
                // only to execute the statements.
                cmd.ExecuteScalar();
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
