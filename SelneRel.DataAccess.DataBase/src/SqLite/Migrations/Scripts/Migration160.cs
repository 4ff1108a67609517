
/*
 * Takes version number 160 without changing the schema: Up does nothing and Down throws.
 */
namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
    [MigrationVersion(160)]
    class Migration160 : IDbMigration
    {
        public void Up(ICommandFactory commandFactory)
        {
        }

        public void Down(ICommandFactory commandFactory)
        {
            throw new System.NotSupportedException();
        }
    }
}
