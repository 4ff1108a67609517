/*
 * Rebuilds OasiSelfEmployed to add the nullable InterestsEquityCapitalRate column between
 * ContributionsRegistered and DossierId, using a rename, create, copy and drop in one script that
 * Up executes.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(188)]
    internal class Migration188 : IDbMigration
    {
        /// <summary>
        /// The new column goes in the middle of the column list, which ADD COLUMN cannot do because
        /// it only appends, so the table is recreated. Existing rows receive null, meaning no rate
        /// is stored for them yet.
        /// </summary>
        public void Up(ICommandFactory commandFactory)
        {
            using (var cmd = commandFactory.CreateCommand())
            {
                // Ids and all other values are copied across unchanged. The DossierId foreign key
                // is recreated with ON DELETE CASCADE, so with enforcement on, deleting a Dossiers
                // row removes its self-employed records.
                cmd.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                -- Add field InterestsEquityCapitalRate to OasiSelfEmployed Table
                --------------------------------------------------------------------------------------------------------

                -- Rename current table
                ALTER TABLE OasiSelfEmployed RENAME TO OasiSelfEmployedOld;

                CREATE TABLE OasiSelfEmployed ( 
                    Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                    Year INTEGER NOT NULL,
                    Name text NULL,
                    Gender INTEGER NULL,
                    DateOfBirth datetime NULL,
                    NetIncomeRelevant decimal(18, 2) NULL,
                    AdministrationCostsRate decimal(18, 2) NULL,
                    FamilyCompensationFundRate decimal(18, 2) NULL,
                    ContributionsRegistered decimal(18, 2) NOT NULL,
                    InterestsEquityCapitalRate decimal(18, 2) NULL,
                    DossierId INTEGER NOT NULL,
                    FOREIGN KEY(DossierId) REFERENCES Dossiers(Id) ON DELETE CASCADE
                );

                -- Migrate data
                INSERT INTO OasiSelfEmployed (
                    Id,
                    Year,
                    Name,
                    Gender,
                    DateOfBirth,
                    NetIncomeRelevant,
                    AdministrationCostsRate,
                    FamilyCompensationFundRate,
                    ContributionsRegistered,
                    InterestsEquityCapitalRate,
                    DossierId
                )
                SELECT
                    Id,
                    Year,
                    Name,
                    Gender,
                    DateOfBirth,
                    NetIncomeRelevant,
                    AdministrationCostsRate,
                    FamilyCompensationFundRate,
                    ContributionsRegistered,
                    null,
                    DossierId
                FROM OasiSelfEmployedOld;


                -- Drop old table with invalid structure
                DROP TABLE IF EXISTS OasiSelfEmployedOld;
                ";

                // Runs the statements in script order: the rename frees the name for CREATE TABLE,
                // and the Old table is dropped only after the copy has read from it.
                cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Always throws, so this step cannot be reversed through this class.
        /// </summary>
        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
