/*
 * Adds five nullable datetime columns to AssetMiscellaneous with ALTER TABLE ADD, without
 * rebuilding the table.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(183)]
    internal class Migration183 : IDbMigration
    {
        /// <summary>
        /// SQLite's ADD takes one column per statement, hence the five ALTERs. Because each column
        /// allows NULL and has no default, SQLite permits the plain ADD, and existing rows read
        /// NULL in all five.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Specify the SQL needed to update the database
                cmd.CommandText = @"

                 --------------------------------------------------------------------------------------------------------
                 -- add fields to AssetMiscellaneous:
                    -- DisablilityPensionFromDateAccident
                    -- DisablilityPensionFromDateIllness
                    -- DeathPensionFromDateAccident
                    -- DeathPensionFromDateIllness
                    -- RetirementPensionFromDate
                 --------------------------------------------------------------------------------------------------------
                   
                    ALTER TABLE AssetMiscellaneous
                        ADD DisablilityPensionFromDateAccident datetime NULL;
                    ALTER TABLE AssetMiscellaneous
                        ADD DisablilityPensionFromDateIllness datetime NULL;
                    ALTER TABLE AssetMiscellaneous
                        ADD DeathPensionFromDateAccident datetime NULL;
                    ALTER TABLE AssetMiscellaneous
                        ADD DeathPensionFromDateIllness datetime NULL;
                    ALTER TABLE AssetMiscellaneous
                        ADD RetirementPensionFromDate datetime NULL;
                ";

                // The new columns go at the end of the table. Running the script a second time
                // fails on the first ADD, whose column name already exists.
                cmd.ExecuteNonQuery();
            }
        }

        // Not used in cloud applications do not implement!
        public void Down(ICommandFactory commandFactory)
        {
            // Always throws; the five columns stay once they are added.
            throw new System.NotSupportedException();
        }
    }
}
