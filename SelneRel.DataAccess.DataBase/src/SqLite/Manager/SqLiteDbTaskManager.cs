/*
 * Backs up, restores, clears and initializes a SQLite database behind a TaxDbContext. Backup opens
 * its own connection, lets MigrationManager prepare the database, and returns the full SQL dump as
 * bytes in Constants.DefaultEncoding. Restore takes such bytes, deletes the current database
 * through Clear, and replays the dump on a new connection. It then runs pending migrations in the
 * same transaction before committing. Clear and Initialize work through the injected context;
 * Initialize registers the if-not-exists initializer before forcing initialization.
 */
using System;
using System.Data.Entity;
using System.IO;
using Devart.Data.SQLite;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.Properties;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;

namespace SelneRel.DataAccess.DataBase.SqLite.Manager
{
    public class SqLiteDbTaskManager: IDbTaskManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SqLiteDbTaskManager));

        private readonly TaxDbContext dbContext;
        /// <summary>
        /// Fixed GUID handed out by GetDbTypeIdentifier to identify this database type.
        /// </summary>
        private readonly Guid dbTypeIdentifier = new Guid(@"{271431DD-7B0A-47FA-B704-1BFC21C94ED3}");

        public SqLiteDbTaskManager(TaxDbContext dbContext)
        {
            this.dbContext = dbContext;
        }

        public Guid GetDbTypeIdentifier()
        {
            return this.dbTypeIdentifier;
        }

        public Byte[] Backup()
        {
            Logger.Debug("Start backuping a sqlite database");

            // The argument is true here, whereas Restore passes false to keep foreign keys off.
            using(var connection = SqLiteEfConnectionFactory.Instance.CreateConnection(true))
            {
                connection.Open();

                // The command factory gets a null transaction, so the preparation runs directly on
                // the connection before the dump is taken.
                MigrationManager.PrepareDbForBackup(new CommandFactory(connection, null));

                using (var backup = new SQLiteDump(connection))
                {
                    // IncludeDrop writes drop statements into the dump, so replaying it replaces
                    // tables that already exist; the All mode and object types take every object
                    // with both schema and data.
                    backup.IncludeDrop = true;
                    backup.Mode = Devart.Common.DumpMode.All;
                    backup.ObjectTypes = SQLiteDumpObjects.All;
                    backup.Backup();
                    // The dump text is encoded with the same DefaultEncoding that Restore uses to
                    // decode it, so the two must stay matched.
                    Byte[] result = Constants.DefaultEncoding.GetBytes(backup.DumpText);

                    Logger.Debug("Finished backuping a sqlite database");

                    return result;
                }
            }
        }

        public void Restore(Byte[] backup)
        {
            if (backup == null)
            {
                throw new ArgumentNullException(nameof(backup));
            }

            // An empty array is only logged and the database is left untouched, while a null array
            // throws.
            if (backup.Length == 0)
            {
                Logger.Error(Resources.DbTaskManagerEmptyArray);
                return;
            }

            Logger.Debug("Clearing a sqlite database");

            // The existing database is deleted before the dump is replayed, so nothing from it
            // survives the restore.
            this.Clear();
  
            Logger.Debug("Start restoring a sqlite database");

            // Foreign keys stay off for the restore and its migrations: inside the transaction they
            // cannot be switched off, and with them on, a migration that rebuilds a table would
            // repoint the references to it at the renamed old table and cascade when that is dropped.
            using (var connection = SqLiteEfConnectionFactory.Instance.CreateConnection(false))
            {
                connection.Open();

                // The dump and the migrations share one transaction, so the restored data is
                // committed only after Update has run on it.
                using (var transaction = connection.BeginTransaction())
                {
                    using (var restore = new SQLiteDump(connection))
                    {
                        MemoryStream memoryStream = null;

                        try
                        {
                            memoryStream = new MemoryStream(backup);
                            using (TextReader textReader = new StreamReader(memoryStream, Constants.DefaultEncoding))
                            {
                                // Once the StreamReader owns the stream, the local is nulled; the
                                // finally block then disposes the stream only if the reader was
                                // never created, and otherwise the reader's using closes it.
                                memoryStream = null;
                                restore.Restore(textReader);
                            }
                        }
                        finally
                        {
                            memoryStream?.Dispose();
                        }
                    }

                    // Update runs on the same connection and transaction, bringing a dump made
                    // under an older schema forward before the commit.
                    MigrationManager.Instance.Update(connection, transaction);

                    transaction.Commit();
                }
            }

            Logger.Debug("Finished restoring a sqlite database");
        }

        public void Clear()
        {
            // Does nothing when the database does not exist.
            if (dbContext.Database.Exists())
            {
                Logger.Debug("Start recreating the current sqlite database");
                // Pooled connections are cleared first so that none of them still holds the
                // database when Delete runs.
                SQLiteConnection.ClearAllPools(true);
                dbContext.Database.Delete();
            }
        }

        public void Initialize()
        {
            Logger.Debug("Initializing database");

            // SetInitializer registers the initializer for the context type, and Initialize(true)
            // forces it to run even if the context was already initialized in this process.
            Database.SetInitializer(new SqLiteDatabaseIfNotExistsInitializer());

            dbContext.Database.Initialize(true);

            Logger.Debug("Finished recreating the current sqlite database");
        }
    }
}
