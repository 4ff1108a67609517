/*
 * Adds a required IsLightVersion flag to ProvisionVariants by rebuilding the table: rename it to
 * ProvisionVariantsOld, create the new layout, copy every row and drop the old table. Existing
 * variants keep their Id and values, and each one receives IsLightVersion 0.
 */
using System.Data.Common;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(156)]
    internal class Migration156 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // The SELECT supplies a literal 0 for IsLightVersion because the column is NOT
                // NULL and the old table has no value for it. For example, a variant with Id 7
                // comes out as Id 7 with IsLightVersion 0. With foreign key enforcement on,
                // deleting a dossier cascades to its variants. FamilyId uses NO ACTION, so a
                // family still referenced by a variant cannot be deleted. IncomeAssetVariantId has
                // no foreign key in this layout.
                cmd.CommandText = @"
                    --------------------------------------------------------------------------------------------------------
                    -- -> Add column IsLightVersion
                    --------------------------------------------------------------------------------------------------------

                    -- Rename current table
                    ALTER TABLE ProvisionVariants  RENAME TO ProvisionVariantsOld;

                    -- Create new table with correct structure
                    CREATE TABLE ProvisionVariants
                    (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                        IsLightVersion boolean NOT NULL,
                        Description text NULL,
                        DateOfAnalysis datetime NOT NULL,
                        DossierId INTEGER NOT NULL,
                        FamilyId INTEGER NULL,
                        OasiCalculationMethodType INTEGER NOT NULL,
                        IncomeAssetVariantId INTEGER NULL,
                        FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE,
                        FOREIGN KEY(FamilyId) REFERENCES Families(Id) ON DELETE NO ACTION
                    );

                    -- Migrate data
                    INSERT INTO ProvisionVariants 
                    (
                      Id,
                      IsLightVersion,
                      Description,
                      DateOfAnalysis,
                      DossierId,
                      FamilyId,
                      OasiCalculationMethodType,
                      IncomeAssetVariantId
                    )
                    SELECT
                      Id,
                      0,
                      Description,
                      DateOfAnalysis,
                      DossierId,
                      FamilyId,
                      OasiCalculationMethodType,
                      IncomeAssetVariantId
                    FROM ProvisionVariantsOld;

                    DROP TABLE IF EXISTS ProvisionVariantsOld;
                    ";
                cmd.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            // Throws NotSupportedException on every call; the added column cannot be removed
            // through this class.
            throw new System.NotSupportedException();
        }
    }
}
