namespace SelneRel.Updater
{
   using System;
   using LorroTia.EvriVia.Logging;
   using LorroTia.EvriVia.Utilities;
   using LorroTia.EvriVia.UtilitiesStandard.Reflection;
   using LorroTia.EvriVia.UtilitiesStandard.Serialization;
   using LorroTia.SelneRel.Config;
   using Kjs.AppLife.Update.Controller;
   using Settings;
   using System.Diagnostics;
   using System.Globalization;
   using System.Linq;
   using System.IO;

    /// <summary>
    /// Singleton wrapper around the AppLife controller for the application itself. It keeps its
    /// update status in a settings file so a later run can tell whether an update was already
    /// found.
    /// </summary>
    public class ApplicationUpdateController : UpdateControllerBase
   {
      private static ApplicationUpdateController instance;
      private static readonly ILogger Logger = LogManager.GetLogger(typeof(ApplicationUpdateController));

      private ApplicationUpdateController()
      {
      }

      /// <summary>
      /// Gets the singleton instance of the <see cref="ApplicationUpdateController"/>.
      /// </summary>
      public static ApplicationUpdateController Instance
      {
         get
         {
            // Lazy creation is not locked, so two threads reaching this at once could each build
            // an instance. The first access should come from one thread.
            return instance ?? (instance = new ApplicationUpdateController());
         }
      }

      /// <summary>Gets the title of the files which are containing the updates.</summary>
      /// <value>The text.</value>
      public override string Title
      {
         get
         {
            return Properties.Resources.UpdaterTitleApplication;
         }
      }

      /// <summary>Gets or sets the automatic update is enabled.</summary>
      public override bool IsAutoUpdateEnabled
      {
         get
         {
            return UpdaterSettings.Instance.CheckForApplicationUpdates;
         }

         set
         {
            UpdaterSettings.Instance.CheckForApplicationUpdates = value;
         }
      }

      /// <summary>Gets a value indicating whether this instance can change auto update enable state.</summary>
      public override bool CanChangeAutoUpdateEnableState
      {
         get
         {
            return UpdaterSettings.Instance.AllowChangeCheckForApplicationUpdates;
         }
      }

      /// <summary>Gets a value indicating whether this instance can preform update manually.</summary>
      public override bool CanPerformUpdateManually
      {
         get
         {
            return true;
         }
      }

      /// <summary>Performs the update.</summary>
      public override void PerformUpdate()
      {
         // An empty settings object has no version, so HasUpdate reads false from the file before
         // the update is applied. If the apply fails or restarts the process, a stale "update
         // available" record is not left behind.
         WriteSettings(new ApplicationUpdateSettings());

         base.PerformUpdate();
      }

      /// <summary>Determines whether this instance has downloaded update ready to install.</summary>
      public bool HasDownloadedUpdateReadyToInstall()
      {
         return this.HasUpdateReady();
      }

      /// <summary>Checks the update and downloads the update asynchronous.</summary>
      public void CheckAndDownloadUpdateAsync()
      {
         Logger.Debug($"Start to check for application updates asyncronuous");

         // The status file is cleared before each check. It only regains a version once a check or
         // download completes in the UpdateAvailable state.
         WriteSettings(new ApplicationUpdateSettings());

         CheckForUpdateAsync();
      }

      /// <summary>
      /// Overrides current version.
      /// </summary>
      /// <remarks>
      /// For testing purposes
      /// </remarks>
      /// <param name="version">The version.</param>
      public void OverrideCurrentVersion(Version version)
      {
         Logger.DebugFormat($"Overriding current application version: Old version: '{Controller.Version}', new version '{version}'");

         // This must be turned off first, or the controller would keep reading the version from
         // the host assembly and ignore the value set below.
         Controller.UseHostAssemblyVersion = false;
         Controller.Version = version;
      }

      /// <summary>
      /// Gets the changelog file.
      /// </summary>
      /// <returns>
      /// The changelog file path
      /// </returns>
      protected override string GetChangelogFile()
      {
         // May return null when the file is missing. CreateChangeLogHandler then creates no
         // handler and the full changelog becomes empty.
         return GetApplicationFileFullPath();
      }

      /// <summary>
      /// Initializes the controller from the updater settings.
      /// </summary>
      protected override void InitializeController()
      {
         Controller.ApplicationId = UpdaterSettings.Instance.ApplicationUpdateApplicationId;
         Controller.PublicKeyToken = UpdaterSettings.Instance.ApplicationUpdatePublicKeyToken;
         Controller.UpdateLocation = UpdaterSettings.Instance.ApplicationUpdateUpdateLocation;
         Controller.UpdateLocationUserName = UpdaterSettings.Instance.ApplicationUpdateUpdateLocationUserName;
         Controller.UpdateLocationPassword = UpdaterSettings.Instance.ApplicationUpdateUpdateLocationPassword;
         // Only one update is applied per run, and no chained updates follow it.
         Controller.EnableAutoChaining = false;
         Controller.UseHostAssemblyVersion = true;
         // Applying always requires elevation, so a user without admin rights will be prompted or
         // fail at ApplyUpdate.
         Controller.ElevationType = UpdateElevationType.MustElevate;
      }

      /// <summary>Tries the set alternative location.</summary>
      protected override bool TrySetAlternativeDownloadLocation()
      {
         // The backup location always counts as available. Callers flag the switch before calling
         // this, so the fallback happens once per instance and is never reset to the main
         // location.
         Controller.UpdateLocation = UpdaterSettings.Instance.ApplicationUpdateUpdateLocationAlternative;
         Controller.UpdateLocationUserName = UpdaterSettings.Instance.ApplicationUpdateUpdateLocationUserNameAlternative;
         Controller.UpdateLocationPassword = UpdaterSettings.Instance.ApplicationUpdateUpdateLocationPasswordAlternative;

         return true;
      }

      /// <summary>
      /// Gets the apply update options.
      /// </summary>
      /// <value>
      /// The apply update options.
      /// </value>
      protected override ApplyUpdateOptions ApplyUpdateOptions
      {
         get
         {
            // The update is always run by a separate updater process and not in place, so this
            // process can be shut down while files are replaced.
            return ApplyUpdateOptions.ForceRemoteUpdater;
         }
      }

      /// <summary>
      /// Tries the check conditions for update.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <returns></returns>
      public override bool TryCheckConditionsForUpdate(out string message)
      {
         // Process names are matched without the ".exe" extension. Any running instance blocks the
         // update, and its name goes into the user message.
         var processes = Process.GetProcessesByName("excel");

         message = processes.Any() ? string.Format(CultureInfo.CurrentUICulture, Properties.Resources.UpdaterCheckConditionsForUpdateText, processes[0].ProcessName) : string.Empty;

         // Returns false, meaning the update is blocked, whenever at least one matching process
         // exists. The message is empty only when the update is allowed.
         return !processes.Any();
      }

      /// <summary>
      /// Called when [controller check completed].
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="CheckForUpdateCompletedEventArgs"/> instance containing the event data.</param>
      protected override void CheckForUpdateCompleted(object sender, Kjs.AppLife.Update.Controller.CheckForUpdateCompletedEventArgs e)
      {
         base.CheckForUpdateCompleted(sender, e);

         // This runs after base, because base sets State and only the UpdateAvailable state is
         // persisted. When base starts a download instead, nothing is written here yet.
         WriteApplicationUpdateSettingsIfAvailable();
      }

      /// <summary>
      /// Called when [controller DownloadUpdateCompleted completed].
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="AsyncCompletedEventArgs"/> instance containing the event data.</param>
      protected override void DownloadUpdateCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
      {
         base.DownloadUpdateCompleted(sender, e);

         // After a valid download base sets UpdateAvailable, so the version is persisted. A failed
         // download or validation leaves the file as it was.
         WriteApplicationUpdateSettingsIfAvailable();
      }

      /// <summary>Builds the full filename of the application changelog file.</summary>
      public static string GetApplicationFileFullPath()
      {
         // The changelog is expected beside the updater assembly, under the configured file name.
         var changelogFile = Path.Combine(AssemblyHelper.GetAssemblyPath(typeof(ApplicationUpdateController).Assembly), Properties.Settings.Default.ChangelogFileName);

         Logger.DebugFormat("Loading application changelog from file '{0}'", changelogFile);

         if (!File.Exists(changelogFile))
         {
            Logger.ErrorFormat("Application changelog file '{0}' does not exist", changelogFile);
            return null;
         }

         return changelogFile;
      }

      /// <summary>Determines whether this instance has update ready to install.</summary>
      private bool HasUpdateReady()
      {
         // A recorded update only counts once a fresh, synchronous check confirms it and the
         // package is already on disk. A record with no confirmed download ends as
         // NoUpdateAvailable.
         try
         {
            ApplicationUpdateSettings appSettings;
            if (TryReadSettings(out appSettings))
            {
               Logger.DebugFormat("Application update status: Settings.HasUpdate = '{0}'", appSettings.HasUpdate);

               if (appSettings.HasUpdate)
               {
                  if (CheckForUpdateFailSafe())
                  {
                     Logger.DebugFormat("Application update status: this.Controller.CurrentUpdateIsNull = '{0}', this.Controller.CurrentUpdateIsDownloaded = '{1}'", this.Controller.CurrentUpdate == null, this.Controller.CurrentUpdate != null && this.Controller.CurrentUpdate.IsDownloaded);

                     // UpdateAvailable is raised even when the download is not yet complete. The
                     // check below then downgrades it to NoUpdateAvailable, so listeners may see
                     // both states in a row.
                     this.OnStateChanged(UpdaterState.UpdateAvailable);

                     if (this.Controller.CurrentUpdate != null && this.Controller.CurrentUpdate.IsDownloaded)
                     {
                        return true;
                     }
                  }

                  this.OnStateChanged(UpdaterState.NoUpdateAvailable);
               }
            }
         }
         catch (Exception ex)
         {
            Logger.Error("Failed to check whether a downloaded application update is ready", ex);

            // Errors are logged and rethrown. Only network and validation failures are absorbed,
            // inside CheckForUpdateFailSafe.
            throw;
         }

         return false;
      }

      /// <summary>Checks for a available update. Suppress controler exceptions.</summary>
     /// <returns>
     ///   <c>true</c> if a update is available; otherwise <c>false</c>.
     /// </returns>
     private bool CheckForUpdateFailSafe()
      {
         try
         {
            // DoUpdatecheck may already have moved to the backup location. Its rethrow, when both
            // locations fail, is caught here and treated as "no update".
            return DoUpdatecheck();
         }
         catch (Exception ex) when (ex is DownloadException || ex is ValidationException)
         {
            Logger.Warn("Check for update failed, maybe some network problems", ex);
         }

         return false;
      }

      /// <summary>Writes the application update settings synchronous.</summary>
      private void WriteApplicationUpdateSettingsIfAvailable()
      {
         if (State.UpdaterState == UpdaterState.UpdateAvailable)
         {
            // CurrentUpdate is assumed non-null in the UpdateAvailable state. A non-empty version
            // string is what makes HasUpdate true on the next read.
            WriteSettings(new ApplicationUpdateSettings
            {
               LastCheckTime               = DateTime.Now,
               DescriptionOfUpdatePackage = Controller.CurrentUpdate.SimpleSummary,
               VersionOfUpdatePackage      = Controller.CurrentUpdate.Version.ToString()
            });
         }
      }

      /// <summary>Writes the settings.</summary>
      private void WriteSettings(ApplicationUpdateSettings settings)
      {
         // Write failures are only logged. The status file may then stay stale while the caller
         // carries on.
         try
         {
            string serializedSettings = Serializer.Serialize(settings);

            Logger.DebugFormat("Writing application update settings file: '{0}'", settings);
            FileHelper.SaveStringInFile(serializedSettings, UpdaterSettings.Instance.ApplicationUpdateSettingsFullFilename);
         }
         catch (Exception ex)
         {
            Logger.Error("Writing application update settings failed", ex);
         }
      }

      /// <summary>Reads the application update settings synchronous.</summary>
      private bool TryReadSettings(out ApplicationUpdateSettings appSettings)
      {
         appSettings = null;

         try
         {
            var settingsString = FileHelper.GetStringFromFile(UpdaterSettings.Instance.ApplicationUpdateSettingsFullFilename);

            // An empty or missing file is normal before the first write. It yields false, and no
            // update is assumed.
            if (!string.IsNullOrEmpty(settingsString))
            {
               if (Serializer.CanDeserialize<ApplicationUpdateSettings>(settingsString))
               {
                  appSettings = Serializer.Deserialize<ApplicationUpdateSettings>(settingsString);

                  Logger.DebugFormat("The setting string has been deserialized: '{0}'", settingsString);

                  return true;
               }

               Logger.ErrorFormat("The setting string can not be deserialized: '{0}'", settingsString);
            }
         }
         catch (Exception ex)
         {
            // reading of settings failed (file may not exist yet, so take it lightly)
            Logger.Error("Cannot load application update settings file, checking synchronuous", ex);
         }

         return false;
      }
   }
}
