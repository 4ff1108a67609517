using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations.Scripts
{
  /// <summary>
  /// Baseline version; applying it only records 100 in Versions and leaves the schema unchanged.
  /// </summary>
  [MigrationVersion(100)]
  internal class Initial100 : IDbMigration
  {
    public void Up(ICommandFactory commandFactory)
    {
      // Initial script is always empty, nothing to do
    }

    public void Down(ICommandFactory commandFactory)
    {
      // Initial script is always empty, nothing to do
    }
  }
}
