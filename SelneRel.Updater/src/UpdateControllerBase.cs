namespace SelneRel.Updater
{
   using System;
   using System.ComponentModel;
   using LorroTia.EvriVia.Logging;
   using Kjs.AppLife.Update.Controller;
   using SelneRel.Updater.Exceptions;
   using System.Linq;
   using System.Globalization;
    using LorroTia.SelneRel.Config;
   using System.Diagnostics;

    /// <summary>
    /// Represents an abstract base for a controller to handle updates from a remote location.
    /// </summary>
    public abstract class UpdateControllerBase : IUpdater, IDisposable
   {
      private static readonly ILogger Logger = LogManager.GetLogger(typeof(UpdateControllerBase));

      /// <summary>
      /// Created lazily by Controller, which also initializes it and hooks its events. Always reach
      /// it through Controller, except in the event (un)subscription helpers.
      /// </summary>
      private UpdateController controllerInstance;
      /// <summary>
      /// Set once on the first network or validation failure and never cleared. A second failure on
      /// the backup location is then rethrown rather than retried.
      /// </summary>
      private bool isUsingAlternativeDownloadUrl;
      /// <summary>
      /// Cached after the first read. An empty string also counts as cached, so a failed read is
      /// not retried during the instance's lifetime.
      /// </summary>
      private string fullChangeLogHtml;

      /// <summary>
      /// Initializes a new instance of the <see cref="UpdateControllerBase"/> class.
      /// </summary>
      protected UpdateControllerBase()
      {
         State = new UpdaterStateInfo(UpdaterState.NoCheckPerformed);
      }

      /// <summary>
      /// Event that is invoked after the SupportUpdater changes its status.
      /// </summary>
      public event EventHandler<UpdateChangedEventArgs> StateChanged;

      /// <summary>
      /// Gets the title of the update.
      /// </summary>
      /// <value>
      /// The title.
      /// </value>
      public abstract string Title { get; }

      /// <summary>
      /// Gets the current version.
      /// </summary>
      /// <value>
      /// The current version.
      /// </value>
      public Version CurrentVersion
      {
         get { return Controller.Version; }
      }

      /// <summary>
      /// Gets the version of the update package.
      /// </summary>
      /// <value>
      /// The update version.
      /// </value>
      public Version UpdateVersion
      {
         get
         {
            if (Controller.CurrentUpdate != null)
            {
               return Controller.CurrentUpdate.Version;
            }

            return null;
         }
      }

      /// <summary>
      /// Gets the changelog entry of the update.
      /// </summary>
      /// <value>
      /// The changelog entry of update.
      /// </value>
      public string UpdateChangeLogHtml
      {
         get
         {
            string result = null;

            if (Controller.CurrentUpdate != null)
            {
               result = Controller.CurrentUpdate.HistoricalSummaryHtml;
            }

            return result;
         }
      }

      /// <summary>
      /// Gets all available changelog entries.
      /// </summary>
      /// <value>
      /// All available changelog entries.
      /// </value>
      public string FullChangeLogHtml
      {
         get
         {
            if (fullChangeLogHtml == null)
            {
               var handler = CreateChangeLogHandler();
               if (handler != null)
               {
                  try
                  {
                     fullChangeLogHtml = handler.GetChangeLog();
                  }
                  catch (Exception ex)
                  {
                     Logger.Error("Cannot read changelog", ex);
                  }
               }

               if (fullChangeLogHtml == null)
               {
                  fullChangeLogHtml = string.Empty;
               }
            }

            return fullChangeLogHtml;
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether automatic updates are enabled.
      /// </summary>
      public abstract bool IsAutoUpdateEnabled { get; set; }

      /// <summary>
      /// Gets a value indicating whether the enable status of automatic updates can be changed.
      /// </summary>
      public abstract bool CanChangeAutoUpdateEnableState { get; }

      /// <summary>
      /// Gets a value indicating whether the current state of the updater.
      /// </summary>
      /// <value>
      /// The state of the updater.
      /// </value>
      public UpdaterStateInfo State { get; private set; }

      /// <summary>
      /// Gets a value indicating whether the updater is busy. Is the case, if it's currently trying to find or download updates.
      /// </summary>
      public bool IsBusy
      {
         get { return Controller.IsBusy; }
      }

      /// <summary>
      /// Gets a value indicating whether the updater can update manually.
      /// </summary>
      public abstract bool CanPerformUpdateManually { get; }

      /// <summary>
      /// Gets the change log file.
      /// </summary>
      public string ChangeLogFile
      {
         get { return GetChangelogFile(); }
      }

      /// <summary>
      /// Checks for available updates.
      /// </summary>
      /// <returns><see langword="true"/> if updates are available.</returns>
      public bool CheckForUpdate()
      {
         // Once an update has been applied, no further checks are made until the application
         // restarts.
         if (State.UpdaterState == UpdaterState.RestartRequired)
         {
            return false;
         }

         try
         {
            if (DoUpdatecheck())
            {
               Logger.DebugFormat("Checking for updates, new update available. Current version: '{0}', update version: '{1}'", Controller.Version, Controller.CurrentUpdate == null ? new Version() : Controller.CurrentUpdate.Version);

               OnStateChanged(UpdaterState.UpdateAvailable);

               return true;
            }
            else
            {
               Logger.DebugFormat("Checking for updates, no updates available. Current version: '{0}'", Controller.Version);

               OnStateChanged(UpdaterState.NoUpdateAvailable);

               return false;
            }
         }
         catch (Exception ex)
         {
            Logger.Debug("Checking for updates failed", ex);

            throw;
         }
      }

      /// <summary>
      /// Do the actual synchronous update check.
      /// </summary>
      /// <returns>True if a update is available.</returns>
      protected bool DoUpdatecheck()
      {
         try
         {
            // Check with configured network
            return this.Controller.CheckForUpdate();
         }
         catch (Exception ex) when(ex is DownloadException || ex is ValidationException)
         {
            // The backup location has already been tried, so its failure is passed on as is.
            if (isUsingAlternativeDownloadUrl)
            {
               throw;
            }

            Logger.Warn("Downloading updates failed, trying alternative download location", ex);

            this.isUsingAlternativeDownloadUrl = true;

            // Try with backup-Network
            if (this.TrySetAlternativeDownloadLocation())
            {
               // Any exception from the retry propagates to the caller unchanged.
               return this.Controller.CheckForUpdate();
            }

            throw;
         }
      }

      /// <summary>
      /// Checks for available updates asynchronously.
      /// </summary>
      /// <remarks>
      /// This method returns immediately. Use the event <see cref="StateChanged"/> to react on changes.
      /// </remarks>
      public void CheckForUpdateAsync()
      {
         if (State.UpdaterState == UpdaterState.RestartRequired)
         {
            return;
         }

         // The state is raised before the controller starts, so a completion that arrives very
         // quickly is not overwritten by CheckingForUpdate.
         OnStateChanged(UpdaterState.CheckingForUpdate);

         Controller.CheckForUpdateAsync();
      }

      /// <summary>
      /// Starts the update process.
      /// </summary>
      /// <remarks>
      /// THIS WILL SHUT DOWN THIS APPLICATION AUTOMATICALLY IF UPDATE SUCCEEDED
      /// </remarks>
      public virtual void PerformUpdate()
      {
         try
         {
            if (!CanPerformUpdateManually)
            {
               Logger.Warn("Performing update: Update is not possible. Updater does not allow to perform updates manually.");
               throw new UpdaterException(Properties.Resources.ExceptionTextCannotPerformUpdateManually);
            }

            if (Controller.CurrentUpdate == null)
            {
               Logger.Warn("Performing update: Update is not possible. CurrentUpdate is null.");
               throw new NoUpdateAvailableException(Properties.Resources.ExceptionTextNoUpdateAvailable);
            }

            if (!Controller.CurrentUpdate.IsDownloaded)
            {
               Logger.Info("Perfoming update: Need to download update first");

               OnStateChanged(UpdaterState.DownloadingUpdate);

               // The download is synchronous and blocks the caller until the package is on disk.
               Controller.DownloadUpdate();
            }

            // only for debugging
            if (Logger.IsDebugEnabled)
            {
               var process = Process.GetCurrentProcess();
               Logger.DebugFormat("Update is ready to be performed, applying update.\r\nUpdate controller info: \r\n  Application id '{0}'\r\n  Elevation type '{1}' \r\n  Overriden elevation type '{2}'\r\n  Host assembly location '{3}'\r\n  Public key '{4}'\r\n  Process name '{5}'\r\n  Process file name '{6}'\r\n  Applying update options '{7}'\r\n  Current version '{8}'\r\n  Update version '{9}'", Controller.ApplicationId, Controller.ElevationType, Controller.CurrentUpdate.OverrideElevationType, Controller.HostAssemblyLocation, Controller.PublicKeyToken, process.ProcessName, process.MainModule.FileName, ApplyUpdateOptions, Controller.Version, Controller.CurrentUpdate.Version);
            }

            OnStateChanged(UpdaterState.ApplyingUpdate);

            try
            {
               // On success the application may be shut down by the external updater, so
               // RestartRequired may never be observed.
               Controller.ApplyUpdate(ApplyUpdateOptions);
               OnStateChanged(UpdaterState.RestartRequired);
            }
            catch (UpdateException uex)
            {
               // The cast reaches Exception.Message. The inner exception's message is preferred,
               // because it usually holds the concrete cause.
               var innerMessage = ((Exception)uex).Message;
               if (uex.InnerException != null)
               {
                  innerMessage = uex.InnerException.Message;
               }

               var message = String.Format(CultureInfo.CurrentCulture, Properties.Resources.ExceptionTextUpdatePerformUpdateExeption, innerMessage);
               OnStateChanged(UpdaterState.ApplyingUpdateFailed, message);
               throw new PerformUpdateException(message, uex);
            }
            catch (ValidationException veex)
            {
               OnStateChanged(UpdaterState.ApplyingUpdateFailed, Properties.Resources.ExceptionTextUpdatePerformValidationException);
               throw new PerformUpdateException(Properties.Resources.ExceptionTextUpdatePerformValidationException, veex);
            }
            catch (InstanceShutdownException isdEx)
            {
               OnStateChanged(UpdaterState.ApplyingUpdateFailed, Properties.Resources.ExceptionTextUpdatePerformInstanceShutdownException);
               throw new PerformUpdateException(Properties.Resources.ExceptionTextUpdatePerformInstanceShutdownException, isdEx);
            }
         }
         catch (Exception ex)
         {
            Logger.Error("Failed to perform update", ex);

            throw;
         }
      }

      /// <summary>
      /// Tries the perform update.
      /// </summary>
      /// <returns></returns>
      public virtual bool TryPerformUpdate()
      {
         try
         {
            PerformUpdate();

            return true;
         }
         catch (PerformUpdateException)
         {
            return false;
         }
      }

      /// <summary>
      /// By default there is no precondition, and the update is allowed.
      /// </summary>
      public virtual bool TryCheckConditionsForUpdate(out string message)
      {
         message = string.Empty;

         return true;
      }

      /// <summary>
      /// Gets the changelog file.
      /// </summary>
      /// <returns></returns>
      protected abstract string GetChangelogFile();

      /// <summary>
      /// Sets up the controller instance.
      /// </summary>
      protected abstract void InitializeController();

      /// <summary>
      /// Tries to switch to an alternative download loaction.
      /// </summary>
      /// <returns>True, if a possible alternative is known and set.</returns>
      protected abstract bool TrySetAlternativeDownloadLocation();

      /// <summary>
      /// Gets the apply update options.
      /// </summary>
      /// <value>
      /// The <see cref="ApplyUpdateOptions"/>.
      /// </value>
      protected abstract ApplyUpdateOptions ApplyUpdateOptions { get; }

      /// <summary>
      /// Gets the Controller instance.
      /// </summary>
      protected UpdateController Controller
      {
         get
         {
            if (controllerInstance == null)
            {
               controllerInstance = new UpdateController();

               bool enableTestUpdates;

                // Test updates are only enabled when the customer setting exists. It is applied
                // before InitializeController, and the instance is already assigned, so the
                // recursive Controller access here does not create a second one.
                if (CustomerSettingsManager.ApplicationSetting.TryGetSetting("EnableTestUpdates", out enableTestUpdates))
                {
                    Controller.EnableTestUpdates = enableTestUpdates;
                }

               // initialize controller
               InitializeController();

               // subscribe events
               SubscribeEvents();
            }

            return controllerInstance;
         }
      }

      /// <summary>
      /// Called when [controller check completed].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="CheckForUpdateCompletedEventArgs"/> instance containing the event data.</param>
      protected virtual void CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }

         if (e.Error != null)
         {
            Logger.Error("Check for updates failed.", e.Error);

            if (e.Error is DownloadException || e.Error is ValidationException)
            {
               // The same single fallback as DoUpdatecheck. This is the asynchronous path, and it
               // restarts the check on the backup location.
               if (!this.isUsingAlternativeDownloadUrl)
               {
                  this.isUsingAlternativeDownloadUrl = true;

                  // Try with backup-Network
                  if (this.TrySetAlternativeDownloadLocation())
                  {
                     CheckForUpdateAsync();
                     return;
                  }
               }
            }

            OnStateChanged(UpdaterState.CheckingForUpdateFailed, e.Error.Message);
         }
         else
         {
            if (!e.Result)
            {
               Logger.DebugFormat("Async checking for update completed, no update available. Update version: '{0}'", Controller.Version);

               OnStateChanged(UpdaterState.NoUpdateAvailable);
            }
            else
            {
               // A download starts when no update list is available, or when any listed update is
               // still missing, so a partial download is completed.
               if ((Controller.AvailableUpdates == null)
                   || (Controller.AvailableUpdates.Count == 0)
                   || Controller.AvailableUpdates.Any(u => !u.IsDownloaded))
               {
                  Logger.DebugFormat("Async checking for update complete, downloading new updates. Current version: '{0}', update version: '{1}'", Controller.Version, Controller.CurrentUpdate == null ? new Version() : Controller.CurrentUpdate.Version);

                  OnStateChanged(UpdaterState.DownloadingUpdate);

                  Controller.DownloadUpdateAsync();
               }
               else
               {
                  Logger.DebugFormat("Async checking for update complete, updates already downloaded. Current version: '{0}', update version: '{1}'", Controller.Version, Controller.CurrentUpdate == null ? new Version() : Controller.CurrentUpdate.Version);

                  OnStateChanged(UpdaterState.UpdateAvailable);
               }
            }
         }
      }

      /// <summary>
      /// Called when [controller download completed].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="AsyncCompletedEventArgs"/> instance containing the event data.</param>
      protected virtual void DownloadUpdateCompleted(object sender, AsyncCompletedEventArgs e)
      {
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }

         if (e.Error != null)
         {
            Logger.Error("Download of updates failed.", e.Error);

            OnStateChanged(UpdaterState.DownloadingUpdateFailed, e.Error.Message);
         }
         else
         {
            Logger.Debug("Download of updates completed.");

            foreach (var update in Controller.GetUpdateChain())
            {
               Logger.DebugFormat("Download complete. Update found: '{0}'", update.Version);
            }

            // A package that fails validation is reported as a failed download, never as
            // available.
            if (!Controller.ValidateUpdate())
            {
               Logger.Warn("Downloaded update is not valid.");

               OnStateChanged(UpdaterState.DownloadingUpdateFailed, Properties.Resources.ExceptionTextUpdatePerformValidationException);
               return;
            }

            OnStateChanged(UpdaterState.UpdateAvailable);
         }
      }

      /// <summary>
      /// Called when [controller updates start].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="UpdateStartingEventArgs"/> instance containing the event data.</param>
      protected virtual void UpdateStarting(object sender, UpdateStartingEventArgs e)
      {
         Logger.Debug("Starting to perform update.");
      }

      /// <summary>
      /// Raises the <see cref="E:StateChanged"/> event.
      /// </summary>
      /// <param name="newState">The new state.</param>
      /// <param name="errorMessage">The error message. May be null.</param>
      /// <param name="additionalInfo">Optional informations</param>
      protected virtual void OnStateChanged(UpdaterState newState, string errorMessage = null, string additionalInfo = null)
      {
         var newStatus = new UpdaterStateInfo(newState, errorMessage, additionalInfo);

         // State is updated before listeners run, so a handler reading State sees the new value.
         State = newStatus;

         EventHandler<UpdateChangedEventArgs> handler = StateChanged;
         if (handler != null)
         {
            // Handlers run on whatever thread raised the change, which includes controller
            // completion callbacks.
            handler(this, new UpdateChangedEventArgs(newStatus));
         }
      }

      /// <summary>
      /// Creates the change log handler.
      /// </summary>
      protected virtual IChangeLogHandler CreateChangeLogHandler()
      {
         ChangeLogHandlerBase result = null;
         string filePath = GetChangelogFile();

         Logger.DebugFormat(@"Loading changelog from file '{0}'", filePath);

         if (!string.IsNullOrEmpty(filePath))
         {
            try
            {
               result = new SingleChangeLogHandler(filePath);
            }
            catch (Exception ex)
            {
               if (Logger.IsErrorEnabled)
               {
                  var errorMessage = string.Format(CultureInfo.InvariantCulture, "Creating changelog handler from file '{0}' failed", filePath);
                  Logger.Error(errorMessage, ex);
               }
            }
         }

         return result;
      }

      private void SubscribeEvents()
      {
         controllerInstance.DownloadUpdateCompleted += DownloadUpdateCompleted;
         controllerInstance.CheckForUpdateCompleted += CheckForUpdateCompleted;
         controllerInstance.UpdateStarting += UpdateStarting;
      }

      private void UnSubscribeEvents()
      {
         controllerInstance.DownloadUpdateCompleted -= DownloadUpdateCompleted;
         controllerInstance.CheckForUpdateCompleted -= CheckForUpdateCompleted;
         controllerInstance.UpdateStarting -= UpdateStarting;
      }

      /// <summary>
      /// Releases the controller instance.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Unsubscribes the controller events and disposes the controller.
      /// </summary>
      /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
      protected virtual void Dispose(bool disposing)
      {
         // Only a controller that was actually created is released. Calling Dispose again would
         // unsubscribe and dispose it a second time.
         if (disposing && controllerInstance != null)
         {
            UnSubscribeEvents();
            controllerInstance.Dispose();
         }
      }
   }
}
