namespace SelneRel.DataAccess.DataBase.SqLite.Migrations
{
    /// <summary>
    /// One schema step; MigrationManager finds the implementations with a MigrationVersion
    /// attribute and runs Up in version order.
    /// </summary>
    public interface IDbMigration
    {
        void Up(ICommandFactory commandFactory);
    }
}
