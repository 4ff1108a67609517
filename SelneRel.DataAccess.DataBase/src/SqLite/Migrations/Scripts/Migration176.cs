
/*
 * Creates the BridgingPension table plus an index on LobDetailsId; each row belongs to one
 * LobDetails row and is removed with it through ON DELETE CASCADE. Down throws
 * NotSupportedException.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    /// <summary>
    /// Migration - add new table BridgingPension
    /// </summary>
    [MigrationVersion(176)]
    internal class Migration176 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
            using (var command = commandFactory.CreateCommand())
            {
                // Dropping before creating lets the script run even if the table or index already
                // exists, but any rows already in BridgingPension are discarded. The index on
                // LobDetailsId serves lookups of one LobDetails row's entries and the child-side
                // search SQLite performs for the cascade delete.
                command.CommandText = @"

                --------------------------------------------------------------------------------------------------------
                 -- add new table bridging pension
                --------------------------------------------------------------------------------------------------------

                DROP TABLE IF EXISTS BridgingPension;
                CREATE TABLE BridgingPension ( 
                  Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                  Description text NULL,
                  StartDate datetime NULL,
                  EndDate datetime NULL,
                  Amount decimal(18,2) NULL,
                  LobDetailsId INTEGER NOT NULL,
                  FOREIGN KEY (LobDetailsId) REFERENCES LobDetails (Id) ON DELETE CASCADE
                );

                DROP INDEX IF EXISTS IX_FK_BridgingPensionEntity_LobDetails;
                CREATE INDEX IX_FK_BridgingPensionEntity_LobDetails ON BridgingPension(LobDetailsId);
                ";

                command.ExecuteNonQuery();
            }
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
