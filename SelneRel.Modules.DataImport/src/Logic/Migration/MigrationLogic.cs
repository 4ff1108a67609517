using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Exceptions;
using LorroTia.SelneRel.Modules.DataImport.Properties;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Migration
{
  /// <summary>
  /// Handles the migration of old dossiers to a new version.
  /// </summary>
  public class MigrationLogic
  {
    /// <summary>
    /// One logger is shared by all instances of this class.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// A list rather than a dictionary, so two steps with the same version would both run.
    /// </summary>
    private readonly List<KeyValuePair<int, IMigrationStep>> migrations;

    private readonly int? currentVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="MigrationLogic"/> class.
    /// </summary>
    public MigrationLogic()
    {
      this.migrations = new List<KeyValuePair<int, IMigrationStep>>();

      LoadAllMigrations();
      // Computed once per instance; steps are found only at construction.
      currentVersion = GetNewestMigrationVersion();

      Logger.DebugFormat("Current version: {0}", currentVersion);
    }

    /// <summary>
    /// Runs every step above the dossier version and up to the newest, in ascending order. Example:
    /// a dossier at 101 with steps 100 to 103 runs 102 and then 103.
    /// </summary>
    public void Migrate(Dossier dossier)
    {
      var dossierVersion = dossier.Version;

      Logger.DebugFormat("Migration dossier with version '{0}'", dossierVersion);

      // With no steps loaded the dossier keeps its version unchanged.
      if (!currentVersion.HasValue)
      {
        Logger.Debug("No migration versions available, no migration possible");
        return;
      }

      foreach (var migration in migrations.Where(m => m.Key <= currentVersion && m.Key > dossierVersion)
                                          .OrderBy(m => m.Key))
      {
        Logger.InfoFormat("Migrating to version '{0}'", migration.Key);

        try
        {
          migration.Value.Migrate(dossier);
        }
        catch (Exception ex)
        {
          if (Logger.IsErrorEnabled)
          {
            var msg = string.Format(CultureInfo.InvariantCulture, "Migration step '{0}' failed", migration.Key);
            Logger.ErrorFormat(msg, ex);
          }

          // Rethrown without updating the version, so the dossier keeps the last step that
          // succeeded.
          throw;
        }

        // The version is raised after each step, so a failure part way leaves it on the last
        // completed step.
        dossier.Version = migration.Key;
      }
    }

    /// <summary>
    /// Loads all migration modules.
    /// </summary>
    private void LoadAllMigrations()
    {
      Logger.Debug("Start loading all migrations");

      // Only this assembly is scanned; each step must be a concrete class with a public
      // parameterless constructor.
      // Where the wizard's WPF types cannot load (Mono has no WPF), the steps are among the
      // types that do.
      Type[] types;
      try
      {
        types = GetType().Assembly.GetTypes();
      }
      catch (ReflectionTypeLoadException ex)
      {
        types = ex.Types.Where(t => t != null).ToArray();
      }

      foreach (var type in types)
      {
        if (type.IsClass && !type.IsAbstract && typeof(IMigrationStep).IsAssignableFrom(type))
        {
          var versionAttribute = type.GetCustomAttribute<MigrationStepAttribute>();

          if (versionAttribute == null)
          {
            Logger.ErrorFormat("Migration step attribute is missing for type '{0}'", type.Name);

            // A step without a version attribute stops loading completely instead of being
            // skipped.
            throw new MigrationLoadException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.MigrationNoVersionAttribute, type.Name));
          }

          var migration = (IMigrationStep)Activator.CreateInstance(type);

          this.migrations.Add(new KeyValuePair<int, IMigrationStep>(versionAttribute.Version, migration));
        }
      }

      Logger.DebugFormat("Finished loading {0} migrations", this.migrations.Count);
    }

    /// <summary>
    /// Gets the highest migration step version available.
    /// </summary>
    /// <returns>The highest migration step version available.</returns>
    public int? GetNewestMigrationVersion()
    {
      if (this.migrations.Count == 0)
      {
        Logger.Warn("No migrations found");
        return null;
      }

      // Returns null when the list is empty, which Migrate reads as nothing to migrate.
      var latestVersion = this.migrations.OrderByDescending(m => m.Key).First();

      Logger.DebugFormat("Newest migration version: {0}", latestVersion.Key);

      return latestVersion.Key;
    }
  }
}
