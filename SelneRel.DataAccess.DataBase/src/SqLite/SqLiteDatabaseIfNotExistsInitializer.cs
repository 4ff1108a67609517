/*
 * Seeds a newly created tax database with one version row holding the newest known migration
 * version, so a fresh database starts out recorded at the latest schema. Entity Framework calls
 * Seed only right after this initializer has created the database, and leaves an existing database
 * untouched.
 */
using System;
using LorroTia.EvriVia.Logging;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using SelneRel.DataAccess.DataBase.Exceptions;
using SelneRel.DataAccess.DataBase.Properties;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite
{
    public class SqLiteDatabaseIfNotExistsInitializer : System.Data.Entity.CreateDatabaseIfNotExists<TaxDbContext>
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SqLiteDatabaseIfNotExistsInitializer));

        /// <summary>
        /// Seeds Method of database on CreateDatabaseIfNotExists
        /// </summary>
        /// <param name="context"></param>
        protected override void Seed(TaxDbContext context)
        {
            if (context == null)
            {
                Logger.Fatal("Nullable context while seeding database on creation (CreateDatabaseIfNotExists)");
                throw new ArgumentNullException(nameof(context));
            }

            Logger.Debug("Start seeding (CreateDatabaseIfNotExists) current database");

            // Null means no migration is known, so seeding stops with an exception and nothing is
            // written.
            var version = MigrationManager.Instance.GetNewestMigrationVersion();
            if (!version.HasValue)
            {
                Logger.Fatal("No migration version has been found");
                throw new MigrationVersionException(Resources.ExceptionMessageMigrationVersionMissing);
            }

            // The update date is local time, not UTC.
            var tuple = new VersionEntity { UpdateDate = DateTime.Now, Version = version.Value };
            context.Versions.Add(tuple);
            context.SaveChanges();

            Logger.Debug("Finished seeding (CreateDatabaseIfNotExists) current database");
        }
    }
}
