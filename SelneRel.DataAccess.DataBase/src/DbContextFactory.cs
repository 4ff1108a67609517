/*
 * Hands out Entity Framework contexts and ADO.NET connections for the tax database through one
 * SqLiteDbContextFactoryManger, set up once in the static constructor. Every context it returns
 * has change detection, lazy loading, proxy creation and save-time validation switched off.
 */
using System.Data.Common;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.SqLite;

namespace SelneRel.DataAccess.DataBase
{
    /// <summary>
    /// Klasse: DbContextFactory
    /// </summary>
    public static class DbContextFactory
    {

        private static readonly SqLiteDbContextFactoryManger DbContextFactoryManager;

        /// <summary>
        /// Runs once, before any member is first used; if InitializeDbContext throws, every later
        /// call into this class fails with TypeInitializationException.
        /// </summary>
        static DbContextFactory()
        {
            DbContextFactoryManager = new SqLiteDbContextFactoryManger();
            DbContextFactoryManager.InitializeDbContext();
        }

        internal static IDbTaskManager GetDbTaskManager(TaxDbContext dbContext)
        {
            return DbContextFactoryManager.GetDbTaskManager(dbContext);
        }

        internal static TaxDbContext CreateContext(bool enforceForeignKeyConstraints = true)
        {
            TaxDbContext context = DbContextFactoryManager.CreateContext(enforceForeignKeyConstraints);
            
            // With auto-detection off, callers must call DetectChanges or set entry states before
            // SaveChanges, and navigation properties load only via Include or explicit loading;
            // keep this block identical in both overloads.
            context.Configuration.AutoDetectChangesEnabled = false;
            context.Configuration.LazyLoadingEnabled = false;
            context.Configuration.ProxyCreationEnabled = false;
            context.Configuration.ValidateOnSaveEnabled = false;
            
            return context;
        }

        /// <summary>
        /// Applies the same settings to a context built over a connection the caller supplies.
        /// </summary>
        internal static TaxDbContext CreateContext(DbConnection connection)
        {
            TaxDbContext context = DbContextFactoryManager.CreateContext(connection);
            
            context.Configuration.AutoDetectChangesEnabled = false;
            context.Configuration.LazyLoadingEnabled = false;
            context.Configuration.ProxyCreationEnabled = false;
            context.Configuration.ValidateOnSaveEnabled = false;
            
            return context;
        }

        internal static DbConnection CreateDbConnection(bool enforceForeignKeyConstraints = true)
        {
            return DbContextFactoryManager.CreateConnection(enforceForeignKeyConstraints);
        }
    }
}
