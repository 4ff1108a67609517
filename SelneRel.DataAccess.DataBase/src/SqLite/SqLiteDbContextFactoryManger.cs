/*
 * Wires the SQLite back end into Entity Framework and hands out contexts, connections and task
 * managers built on the SQLite connection factory. InitializeDbContext sets process-wide state, so
 * it belongs before any context is created.
 */
using System.Data.Common;
using Devart.Data.SQLite.Entity.Configuration;
using System.Data.Entity;
using SelneRel.DataAccess.DataBase.SqLite.Manager;
using LorroTia.SelneRel.DataAccess;


namespace SelneRel.DataAccess.DataBase.SqLite
{
    class SqLiteDbContextFactoryManger : IDbContextFactoryManager
    {
        public void InitializeDbContext()
        {
            Database.SetInitializer<TaxDbContext>(new SqLiteDatabaseIfNotExistsInitializer());

            DbConfiguration.SetConfiguration(new SqLiteDbConfiguration());

            SQLiteEntityProviderConfig.Instance.Workarounds.IgnoreSchemaName = true;
        }

        public IDbTaskManager GetDbTaskManager(TaxDbContext dbContext)
        {
            return new SqLiteDbTaskManager(dbContext);
        }

        public TaxDbContext CreateContext(bool enforceForeignKeyConstraints = true)
        {
            // This overload creates both the context and its connection and passes true as the
            // second argument. The overload below passes false, because there the caller supplies
            // the connection.
            return new TaxDbContext(SqLiteEfConnectionFactory.Instance.CreateConnection(enforceForeignKeyConstraints), true);
        }

        public TaxDbContext CreateContext(DbConnection dbConnection)
        {
            return new TaxDbContext(dbConnection, false);
        }

        public DbConnection CreateConnection(bool enforceForeignKeyConstraints = true)
        {
            return SqLiteEfConnectionFactory.Instance.CreateConnection(enforceForeignKeyConstraints);
        }
    }
}
