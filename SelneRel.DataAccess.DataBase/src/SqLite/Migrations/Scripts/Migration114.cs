/*
 * Adds a non-null RealestateTransferTaxPayerType column to RealestateSaleVariants in one SQL
 * batch. The table is renamed to RealestateSaleVariantsOld, recreated in the new shape under the
 * original name, filled by copying every row with its Id, and the old table is then dropped.
 */
using System;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Add new property RealestateTransferTaxPayerType to RealestateSaleVariants
    /// </summary>
    [MigrationVersion(114)]
    internal class Migration114 : IDbMigration
    {

        #region Methods

        /// <inheritdoc />
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Existing rows receive 0 for RealestateTransferTaxPayerType because the new
                // column is NOT NULL and the old table has nothing to copy into it. DossierId
                // cascades on delete, while FamilyId uses NO ACTION, so deleting a family does not
                // remove the variants that reference it. Every other column is copied at the same
                // position, so reordering either list would shift values into the wrong columns.
                cmd.CommandText = $@"

                    --------------------------------------------------------------------------------------------------------
                    -- Add RealestateTransferTaxPayerTypel from RealestateSaleVariants
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE RealestateSaleVariants RENAME TO RealestateSaleVariantsOld;

                    -- Create new table with correct structure
                   CREATE TABLE RealestateSaleVariants ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      Partnership INTEGER NULL,
                      Sequence INTEGER NOT NULL,
                      IsLegalBody boolean NOT NULL,
                      DossierId INTEGER NOT NULL,
                      FamilyId INTEGER NULL,
                      RealestateTransferTaxPayerType INTEGER NOT NULL,
                      FOREIGN KEY (DossierId) REFERENCES Dossiers (Id) ON DELETE CASCADE,
                      FOREIGN KEY (FamilyId) REFERENCES Families (Id) ON DELETE NO ACTION
                    );                       

                    -- Migrate data
                    INSERT INTO RealestateSaleVariants ( 
                      Id,
                      Description,
                      Partnership,
                      Sequence,
                      IsLegalBody,
                      DossierId,
                      FamilyId,
                      RealestateTransferTaxPayerType
                    )
                    SELECT 
                      Id,
                      Description,
                      Partnership,
                      Sequence,
                      IsLegalBody,
                      DossierId,
                      FamilyId,
                      0
                    FROM RealestateSaleVariantsOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS RealestateSaleVariantsOld;";
                // ExecuteScalar runs the whole batch here and its return value is discarded, so it
                // serves only to execute the statements.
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
