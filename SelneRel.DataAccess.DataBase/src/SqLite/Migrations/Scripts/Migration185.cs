/*
 * Rebuilds IncomeDetailAssets to add the boolean IsCH column between Value and IncomeDetailId,
 * copying every existing row across through IncomeDetailAssetsOld.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(185)]
    internal class Migration185 : IDbMigration
    {
        /// <summary>
        /// IsCH is NOT NULL without a default, which SQLite's ADD COLUMN would reject, so the table
        /// is recreated instead. Each copied row receives 0 for IsCH, so migrated assets read as
        /// false.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            // Ids are copied unchanged, so each asset keeps its primary key. The IncomeDetailId
            // foreign key is recreated with ON DELETE CASCADE, so with enforcement on, deleting an
            // IncomeDetails row removes its assets.
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                    -- Add field IsCH to IncomeDetailAssets tbale
                --------------------------------------------------------------------------------------------------------


                -- Rename current table
                 ALTER TABLE IncomeDetailAssets RENAME TO IncomeDetailAssetsOld;


                  Create TABLE IncomeDetailAssets ( 
                  Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                  AssetTypeValue INTEGER NOT NULL,
                  Costs decimal(18,2) NOT NULL,
                  Description text NULL,
                  Income decimal(18,2) NOT NULL,
                  ParticipationPart decimal(18,2) NOT NULL,
                  IsBusinessAsset boolean NOT NULL,
                  Value decimal(18,2) NOT NULL,
                  IsCH boolean NOT NULL,
                  IncomeDetailId INTEGER NOT NULL,
                  FOREIGN KEY (IncomeDetailId) REFERENCES IncomeDetails (Id) ON DELETE CASCADE
                );

            -- Migrate data
                    INSERT INTO IncomeDetailAssets ( 
                        Id,
                        AssetTypeValue,
                        Costs,
                        Description,
                        Income,
                        ParticipationPart,
                        IsBusinessAsset,
                        Value,
                        IsCH,
                        IncomeDetailId
                    )
                    SELECT 
                        Id,
                        AssetTypeValue,
                        Costs,
                        Description,
                        Income,
                        ParticipationPart,
                        IsBusinessAsset,
                        Value,
                        0,
                        IncomeDetailId
                    FROM IncomeDetailAssetsOld;

            -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS IncomeDetailAssetsOld;

     
                ";

                // Order matters here: the rename frees the name for CREATE TABLE, and the DROP
                // comes last because the Old table feeds the copy.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws; IsCH cannot be taken out again through this class.
            throw new System.NotSupportedException();
        }
    }
}
