using System.Data.Common;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase
{
    /// <summary>
    /// Sets up Entity Framework for one kind of database and creates its contexts, connections and
    /// task manager.
    /// </summary>
    internal interface IDbContextFactoryManager
    {
        void InitializeDbContext();
        IDbTaskManager GetDbTaskManager(TaxDbContext dbContext);
        TaxDbContext CreateContext(bool enforceForeignKeyConstraints = true);
        TaxDbContext CreateContext(DbConnection dbConnection);
        DbConnection CreateConnection(bool enforceForeignKeyConstraints = true);
    }
}
