using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

using SelneRel.DataAccess.DataBase.Exceptions;
using SelneRel.DataAccess.DataBase.SqLite.Migrations;
using SelneRel.DataAccess.DataBase.Properties;

using Devart.Data.SQLite;

using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite.Migrations
{
  /// <summary>
  /// The Migration manager
  /// </summary>
  internal class MigrationManager
  {
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(MigrationManager));

    /// <summary>
    /// Highest version among the loaded migrations, fixed at construction; null when the assembly
    /// contains no migration.
    /// </summary>
    private readonly int? currentVersion;
    private readonly List<KeyValuePair<int, IDbMigration>> migrations;

    /// <summary>
    /// Created on first access to Instance, which scans the assembly once; later calls reuse the
    /// same migrations and version.
    /// </summary>
    private static MigrationManager migrationManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="MigrationManager"/> class.
    /// </summary>
    private MigrationManager()
    {
      this.migrations = new List<KeyValuePair<int, IDbMigration>>();
      this.LoadAllMigrations();
      // Must follow LoadAllMigrations; before it the list is empty and the version would be null.
      this.currentVersion = this.GetNewestMigrationVersion();
      Logger.DebugFormat("Current version: {0}", this.currentVersion);
    }

    /// <summary>
    /// Gets the instance of the MigrationManager (Singleton)
    /// </summary>
    /// <value>
    /// The <see cref="MigrationManager"/>.
    /// </value>
    public static MigrationManager Instance => MigrationManager.migrationManager ?? (MigrationManager.migrationManager = new MigrationManager());

    /// <summary>
    /// Updates the specified database.
    /// </summary>
    /// <param name="dbConnection">The database connection.</param>
    /// <param name="transaction">The transaction.</param>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationManagerException">No db connection</exception>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationVersionException">Current version: not available</exception>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationDbVersionException">No database version found</exception>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationManagerException">Migration update failed</exception>
    public void Update(DbConnection dbConnection, DbTransaction transaction = null)
    {
      if( dbConnection == null ) {
        Logger.Error("No db connection");
        throw new MigrationManagerException("No db connection");
      }

      // Without any migration there is no target version, so the update stops instead of treating
      // the database as current.
      if( !this.currentVersion.HasValue ) {
        Logger.Error("Current version: not available");
        throw new MigrationVersionException("Current version: not available");
      }

      // Only a transaction started here is committed and disposed here; a caller-supplied one is
      // left for the caller to commit.
      var useDefaultTransaction = transaction == null;
      if( transaction == null ) {
        transaction = dbConnection.BeginTransaction();
      }

      try {
        var commandFactory = new CommandFactory(dbConnection, transaction);

        try {
          long? currentDbVersion = this.GetCurrentDbVersion(commandFactory);
          // Null means the Versions table is missing, empty, or returned a non-integer; such a
          // database is not migrated.
          if( currentDbVersion == null ) {
            Logger.Fatal("No database version found");
            throw new MigrationDbVersionException("No database version found");
          }

          Logger.DebugFormat("Current db version: {0}", currentDbVersion);

          Logger.Debug("Start migration");
          long? migrationVersion = this.currentVersion;
          // A database newer than the newest migration also differs here, but UpdateDbFrom leaves
          // it unchanged without an error.
          if( migrationVersion != currentDbVersion ) {
            this.UpdateDbFrom(currentDbVersion.Value, commandFactory);
            Logger.Debug("Finished migration");
          }
          else {
            Logger.Debug("No migration necessary (current db is up to date)");
          }

          if( useDefaultTransaction ) {
            transaction.Commit();
          }
        }
        catch( Exception ex ) {
          // This also rolls back a caller-supplied transaction, and every failure, including the
          // missing-version case above, leaves as MigrationManagerException wrapping the cause.
          transaction.Rollback();
          Logger.Fatal("Migration update failed", ex);
          throw new MigrationManagerException("Migration update failed", ex);
        }
      }
      finally {
        // Runs after commit or rollback and only for the transaction this method began.
        if( useDefaultTransaction ) {
          transaction.Dispose();
        }
      }
    }

    /// <summary>
    /// Loads all migrations (types which inherit from <see cref="IDbMigration"/> with a <see cref="MigrationVersionAttribute"/>)
    /// </summary>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationLoadException"></exception>
    private void LoadAllMigrations()
    {
      Logger.Debug("Start loading all migrations");
      // Only this assembly is scanned; each concrete IDbMigration needs a public parameterless
      // constructor for Activator.CreateInstance.
      foreach( Type type in this.GetType().Assembly.GetTypes() ) {
        if( type.IsClass && !type.IsAbstract && typeof(IDbMigration).IsAssignableFrom(type) ) {
          var attributes = type.GetCustomAttributes(typeof(MigrationVersionAttribute), false);
          // Attributes are read without inheritance, so a migration subclass must carry its own
          // MigrationVersion.
          if( attributes.Length != 1 ) {
            Logger.FatalFormat(Resources.MigrationNoVersionAttribute, type.Name);
            throw new MigrationLoadException(string.Format(CultureInfo.CurrentCulture, Resources.MigrationLoadExceptionTextNoVersionAttribute, type.Name));
          }

          if( !(attributes[0] is MigrationVersionAttribute) ) {
            Logger.FatalFormat(Resources.MigrationWrongVersionAttribute, type.Name);
            throw new MigrationLoadException(string.Format(CultureInfo.CurrentCulture, Resources.MigraionLoadExceptionWrongVersionAttribute, type.Name));
          }

          var atts = (MigrationVersionAttribute)attributes[0];
          var created = (IDbMigration)Activator.CreateInstance(type);
          // Duplicate versions are not detected here; both would run, and recording the second
          // would hit the primary key of Versions.
          this.migrations.Add(new KeyValuePair<int, IDbMigration>(atts.Version, created));
        }
      }

      Logger.DebugFormat("Finished loading {0} migrations", this.migrations.Count);
    }

    /// <summary>
    /// Gets the newest version number of all loaded migrations.
    /// </summary>
    /// <returns>The version number</returns>
    public int? GetNewestMigrationVersion()
    {
      if( this.migrations.Count == 0 ) {
        Logger.Warn(Resources.MigrationNoMigrationVersion);
        return null;
      }

      // Assembly scan order does not matter; with versions 100 to 105 loaded this returns 105.
      KeyValuePair<int, IDbMigration> newestVersion = this.migrations.OrderByDescending(m => m.Key).First();
      Logger.DebugFormat("Newest migration version: {0}", newestVersion.Key);
      return newestVersion.Key;
    }

    /// <summary>
    /// Updates the database from the current version number in the db to the current available version number of the migrations
    /// </summary>
    /// <param name="currentDbVersion">The current db version number.</param>
    /// <param name="commandFactory">The command factory.</param>
    private void UpdateDbFrom(long currentDbVersion, ICommandFactory commandFactory)
    {
      // A database already at or above the newest migration version is left unchanged.
      if( currentDbVersion < this.currentVersion ) {
        Logger.DebugFormat("Start migration update from {0} to {1}", currentDbVersion, this.currentVersion);
        // Example: database at 102 and newest 105 runs 103, 104 and 105, in ascending order.
        var migrations = this.migrations.Where(m => m.Key <= this.currentVersion && m.Key > currentDbVersion).OrderBy(m => m.Key);
        foreach( var migration in migrations ) {
          Logger.InfoFormat(Resources.MigrationUpdateVersion, migration.Key);
          try {
            // Legacy renaming leaves references in other tables on the original name while a
            // migration rebuilds a table by renaming it to ...Old and dropping that afterwards.
            SetLegacyAlterTable(true, commandFactory);
            migration.Value.Up(commandFactory);
          }
          catch( Exception ex ) {
            if( Logger.IsErrorEnabled ) {
              string message = string.Format(CultureInfo.InvariantCulture, "DB Migration script '{0}' failed", migration.Key);
              Logger.Error(message, ex);
            }

            // Rethrowing keeps the original stack; Update then rolls back, which also removes the
            // version rows written for earlier steps of this run.
            throw;
          }

          // The version is recorded after each successful script, inside the same transaction, so
          // it never runs ahead of the schema.
          this.SetCurrentDbVersion(migration.Key, commandFactory);
        }

        SetLegacyAlterTable(false, commandFactory);
        Logger.Debug("Finished migration update");
      }
    }

    private static void SetLegacyAlterTable(bool on, ICommandFactory commandFactory)
    {
      using( var cmd = commandFactory.CreateCommand() ) {
        cmd.CommandText = on ? "PRAGMA legacy_alter_table = ON;" : "PRAGMA legacy_alter_table = OFF;";
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Gets the current database version number.
    /// </summary>
    /// <param name="commandFactory">The command factory.</param>
    /// <returns>Returns the version number. If there is no, it returns null.</returns>
    public long? GetCurrentDbVersion(ICommandFactory commandFactory)
    {
      Logger.Debug("Get current db version");
      using( var cmd = commandFactory.CreateCommand() ) {
        // MAX yields NULL on an empty table, which is not a long and so gives null.
        cmd.CommandText = "SELECT MAX(Version) FROM Versions";
        long? dbVersion = null;
        try {
          object result = cmd.ExecuteScalar();

          // SQLite integers arrive as Int64, so only a real version number passes this check.
          if( result is long ) {
            dbVersion = (long)result;
          }
        }
        catch( Exception ex ) {
          // Any query failure is reported as null rather than thrown; Update turns that into a
          // missing-version error.
          Logger.Error("Table 'Versions' does not exist.", ex);
        }

        return dbVersion;
      }
    }

    /// <summary>
    /// Prepare the SQLite database for a backup
    /// </summary>
    /// <param name="commandFactory">The command factory.</param>
    public static void PrepareDbForBackup(ICommandFactory commandFactory)
    {
      Logger.Debug("Prepare database for a backup");
      using( var cmd = commandFactory.CreateCommand() ) {
        // __MigrationHistory is the Entity Framework 6 migrations table.
        cmd.CommandText = "DROP TABLE __MigrationHistory " ;

        try {
          // Failures are logged and never rethrown, so the caller continues even when the table is
          // already gone.
          cmd.ExecuteNonQuery();
        } catch( SQLiteException ex ) {
          Logger.Debug("__MigrationHistory table not deleted, it may have been deleted already.", ex);
        } catch( Exception ex ) {
          Logger.Error("Prepare database for backup failed.", ex);
        }
      }
    }

    /// <summary>
    /// Sets the current database version number.
    /// </summary>
    /// <param name="newDbVersion">The new version number.</param>
    /// <param name="commandFactory">The command factory.</param>
    /// <exception cref="SelneRel.DataAccess.DataBase.Exceptions.MigrationDbVersionException"></exception>
    public void SetCurrentDbVersion(long? newDbVersion, ICommandFactory commandFactory)
    {
      if( newDbVersion == null ) {
        // Rejected before any command is built, so no row with a null version is attempted.
        throw new MigrationDbVersionException(Resources.MigrationDbVersionExceptionInsertNullVersion);
      }

      Logger.DebugFormat("Set current db version to {0}", newDbVersion);
      using( var cmd = commandFactory.CreateCommand() ) {
        var versionParam = cmd.CreateParameter();
        versionParam.ParameterName = "@version";
        versionParam.Value = newDbVersion;
        cmd.Parameters.Add(versionParam);

        var dateParam = cmd.CreateParameter();
        dateParam.ParameterName = "@date";
        // UpdateDate is stored in local time.
        dateParam.Value = DateTime.Now;
        cmd.Parameters.Add(dateParam);

        // Version is the primary key of Versions, so recording an already present version fails.
        cmd.CommandText = "INSERT INTO Versions (Version, UpdateDate) VALUES(@version, @date)";
        cmd.ExecuteScalar();
      }
    }
  }
}
