
/*
 * Rebuilds the AssetMiscellaneous table to add a NOT NULL boolean column IsDisabilityIncluded,
 * filled with 0 for every existing row. Up runs one script that renames the table to
 * AssetMiscellaneousOld, recreates it with the extra column, copies each row and drops the old
 * copy; Down throws NotSupportedException.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - add new column IsDisabilityIncluded in AssetMiscellaneous
    /// </summary>
    [MigrationVersion(179)]
    internal class Migration179 : IDbMigration
    {
        /// <summary>
        /// SQLite would refuse ALTER TABLE ADD COLUMN for this NOT NULL column without a non-null
        /// default. The table is therefore rebuilt: old rows receive the literal 0, while later
        /// inserts must supply the flag.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // The SELECT names must match AssetMiscellaneousOld and the INSERT names must
                // match the new CREATE TABLE, so unusual spellings such as
                // DisablilityCapitaIllness have to be kept exactly as they are, or the copy fails
                // with a no-such-column error. Columns pair by position: the 0 stands just before
                // AssetsDetailId, matching IsDisabilityIncluded in the INSERT list. Ids are
                // copied, so references to these rows still match. The foreign key to AssetsDetail
                // is restated with ON DELETE CASCADE.
                command.CommandText = @"

                    --------------------------------------------------------------------------------------------------------
                    -- add Column IsDisabilityIncluded in AssetMiscellaneous
                    --------------------------------------------------------------------------------------------------------
                    
               -- Rename current table
                     ALTER TABLE AssetMiscellaneous  RENAME TO AssetMiscellaneousOld;

               -- Create new table with correct structure
                    CREATE TABLE AssetMiscellaneous ( 
                      Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                      Description text NULL,
                      DisablilityCapitalAccident decimal(18,2) NULL,
                      DisablilityPensionAccident decimal(18,2) NULL,
                      DisablilityPensionUntilDateAccident datetime NULL,
                      DisablilityCapitaIllness decimal(18,2) NULL,
                      DisablilityPensionIllness decimal(18,2) NULL,
                      DisablilityPensionUntilDateIllness datetime NULL,
                      DeathCapitalAccident decimal(18,2) NULL,
                      DeathPensionAccident decimal(18,2) NULL,
                      DeathPensionUntilDateAccident datetime NULL,
                      DeathCapitalIllness decimal(18,2) NULL,
                      DeathPensionIllness decimal(18,2) NULL,
                      DeathPensionUntilDateIllness datetime NULL,
                      RetirementCapital decimal(18,2) NULL,
                      RetirementPension decimal(18,2) NULL,
                      RetirementPensionUntilDate datetime NULL,
                      IsDisabilityIncluded boolean NOT NULL,
                      AssetsDetailId INTEGER NOT NULL,
                      FOREIGN KEY (AssetsDetailId) REFERENCES AssetsDetail (Id) ON DELETE CASCADE
                    );

                    -- Migrate data
                    INSERT INTO AssetMiscellaneous ( 
                      Id,
                      Description,
                      DisablilityCapitalAccident,
                      DisablilityPensionAccident,
                      DisablilityPensionUntilDateAccident,
                      DisablilityCapitaIllness,
                      DisablilityPensionIllness,
                      DisablilityPensionUntilDateIllness,
                      DeathCapitalAccident,
                      DeathPensionAccident,
                      DeathPensionUntilDateAccident,
                      DeathCapitalIllness,
                      DeathPensionIllness,
                      DeathPensionUntilDateIllness,
                      RetirementCapital,
                      RetirementPension,
                      RetirementPensionUntilDate,
                      IsDisabilityIncluded,
                      AssetsDetailId
                    )
                    SELECT 
                      Id,
                      Description,
                      DisablilityCapitalAccident,
                      DisablilityPensionAccident,
                      DisablilityPensionUntilDateAccident,
                      DisablilityCapitaIllness,
                      DisablilityPensionIllness,
                      DisablilityPensionUntilDateIllness,
                      DeathCapitalAccident,
                      DeathPensionAccident,
                      DeathPensionUntilDateAccident,
                      DeathCapitalIllness,
                      DeathPensionIllness,
                      DeathPensionUntilDateIllness,
                      RetirementCapital,
                      RetirementPension,
                      RetirementPensionUntilDate,
                      0,
                      AssetsDetailId
                    FROM AssetMiscellaneousOld;

                    -- Drop old table with invalid structure
                    DROP TABLE IF EXISTS AssetMiscellaneousOld;
                   
                ";

                // Runs the script once; an old row with NULL in AssetsDetailId would make the
                // INSERT abort on the NOT NULL constraint.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No reverse change is provided; calling Down fails immediately and the column stays.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            // Thrown before the factory is touched, so no SQL runs.
            throw new System.NotSupportedException();
        }
    }
}
