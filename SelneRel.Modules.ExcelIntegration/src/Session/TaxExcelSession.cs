using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ExcelIntegration.Logic;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI;
using LorroTia.SelneRel.Modules.ExcelLogic;
using LorroTia.SelneRel.Modules.ExcelLogic.EventArguments;
using LorroTia.SelneRel.Modules.ExcelLogic.Logic;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    /// <summary>
    /// The TaxExcelSession class is a wrapper around an ExcelSession. Compared to the <see cref="ExcelSession"/>
    /// class, the TaxExcelSession also handles the logic for saving and closing an Excel session.
    /// </summary>
    internal class TaxExcelSession : IDisposable
    {
        // ==============================================================================================
        // Static and Constants

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TaxExcelSession));

        private const string TEMP_PATH_PREFIX = "ExcelIntegration_";
        private const string EXCEL_WORKBOOK_EXTENSION = "xlsm";

        // ==============================================================================================
        // Events

        /// <summary>
        /// This Event is raised if the TaxExcelSession was successfully disposed.
        /// </summary>
        public event EventHandler<EventArgs> TaxExcelSessionDisposed;

        // ==============================================================================================
        // Constructors

        /// <summary>
        /// Initializes a new instance of the TaxExcelSession class. 
        /// </summary>
        /// <param name="excelSession">The excel session to be wrapped.</param>
        /// <param name="template">The excel template that is associated with the excel workbook.</param>
        public TaxExcelSession(ExcelSession excelSession, ExcelTemplate template, ExcelScenario scenario)
        {
            // A null scenario is allowed and marks a new, not yet saved session. The session and
            // the template are required.
            if (excelSession == null)
            {
                throw new ArgumentNullException("excelSession");
            }

            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            this.excelSession = excelSession;
            this.excelTemplate = template;
            this.scenario = scenario;

            // The working copy is written before the event handlers are subscribed, so this
            // initial SaveAs does not trigger the save dialogs.
            SaveAsTemporaryFile();

            SubscribeEvents();
        }

        // ==============================================================================================
        // Public Methods

        /// <summary>
        /// Gets or sets the scenario, which is associated with the excel session. 
        /// </summary>
        public ExcelScenario Scenario
        {
            get { return scenario; }
            set { scenario = value; }
        }

        /// <summary>
        /// Gets the Id, which is the scenario title or, if there is none, the template title.
        /// </summary>
        public string Id
        {
            get
            {
                // A non-empty scenario title takes precedence. Otherwise the template title is
                // used, and if neither has a title the result is an empty string.
                if (Scenario != null && !string.IsNullOrEmpty(Scenario.Title))
                {
                    return Scenario.Title;
                }

                if (excelTemplate != null && !string.IsNullOrEmpty(excelTemplate.Title))
                {
                    return excelTemplate.Title;
                }

                return string.Empty;
            }
        }

        // The event handler to be called if the excel workbook should be saved.
        private void ExcelSessionOnBeforeSave(object sender, BeforeSaveEventArgs beforeSaveEventArgs)
        {
            // Dispatcher.Invoke runs the handler on the WPF UI thread, where the dialogs can be
            // shown. Because Invoke blocks, any Cancel set on the arguments is in place before
            // control returns to the event source.
            Application.Current.Dispatcher.Invoke(() => HandleOnBeforeSaveEvent(beforeSaveEventArgs));
        }

        // The event handler to be called if the excel session should be closed.
        private void ExcelSessionBeforeClose(object sender, BeforeCloseEventArgs beforeSaveEventArgs)
        {
            // Runs synchronously on the UI thread for the same reason, so that
            // beforeSaveEventArgs.Cancel is decided before the close proceeds.
            Application.Current.Dispatcher.Invoke(() => HandleOnBeforeCloseEvent(beforeSaveEventArgs));
        }

        // The event handler to be raised after save.
        private void ExcelSessionAfterSave(object sender, AfterSaveEventArgs afterSaveEventArgs)
        {
            Application.Current.Dispatcher.Invoke(HandleOnAfterSaveEvent);
        }

        /// <summary>
        /// Ensures that the data within the excel workbook is saved. This can either happen by
        /// saving it within SelneRel or by saving it as a Excel workbook.
        /// This method will do nothing if the data is already saved.
        /// </summary>
        /// <param name="closeSession">Specifies whether the method should close the excel session.</param>
        /// <returns>Indicates if the action which was taken was cancelled by the user.</returns>
        public bool EnsureDataSaved(bool closeSession)
        {
            // While Excel is blocked, the values cannot be read. Yes means the user accepts
            // closing without saving, and true is returned at once without quitting the
            // application.
            if (excelSession.IsExcelBlocked)
            {
                BringToFrontManager.Instance.BringSelneRelToFront();

                if (DXMessageBox.Show(Application.Current.MainWindow, Properties.Resources.SaveChangesFailedText,
                        Properties.Resources.SaveChangesFailedTitle, MessageBoxButton.YesNo,
                        MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.None,
                        FloatingMode.Window) == MessageBoxResult.Yes)
                {
                    return true;
                }

                return false;
            }

            bool dataSaved = true;
            if (!excelSession.Saved)
            {
                // Without a scenario, the user chooses how to save. With one, they are only asked
                // whether to overwrite it.
                if (this.scenario == null)
                {
                    var resultState = ChooseNameWindow.ChooseName(CreateSaveFileName(),
                        VisibleButtons.SaveInSelneRel | VisibleButtons.SaveAsExcelWorkbook |
                        VisibleButtons.Cancel | VisibleButtons.DontSave);

                    if (resultState.ResultState == ChooseNameDialogResultState.Cancel)
                    {
                        dataSaved = false;
                    }
                    else if (resultState.ResultState == ChooseNameDialogResultState.DontSave)
                    {
                        // Marking the workbook as saved lets the later BeforeClose handler see
                        // Saved and dispose without asking again.
                        excelSession.Saved = true;
                    }
                    else if (resultState.ResultState == ChooseNameDialogResultState.SaveAsExcelWorkbook)
                    {
                        dataSaved = SaveAsExcelWorkbook();
                    }
                    else
                    {
                        SaveAsSelneRelScenario(resultState.Filename, resultState.Comment);
                    }
                }
                else
                {
                    // SaveSelneRelScenario returns true when the user cancelled, so the result is
                    // negated to mean "data saved".
                    dataSaved = !SaveSelneRelScenario(true);
                }
            }

            // QuitApplication raises BeforeClose. Saved is true by then on every saving path, so
            // HandleOnBeforeCloseEvent disposes without showing another prompt.
            if (dataSaved && closeSession && excelSession != null)
            {
                // This will raise the ExcelSessionBeforeClose event.
                excelSession.QuitApplication();
            }

            return dataSaved;
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        private void SubscribeEvents()
        {
            excelSession.BeforeClose += ExcelSessionBeforeClose;
            excelSession.BeforeSave += ExcelSessionOnBeforeSave;
        }

        /// <summary>
        /// Unsubscribes the events.
        /// </summary>
        private void UnSubscribeEvents()
        {
            excelSession.BeforeClose -= ExcelSessionBeforeClose;
            excelSession.BeforeSave -= ExcelSessionOnBeforeSave;
        }

        // Saves the current excel workbook to a temporary file. So the user has the possibility
        // to change the workbook without changing the template.
        private void SaveAsTemporaryFile()
        {
            tempDirectory = TempPathUtility.CreateTempPath(TEMP_PATH_PREFIX, null);
            string temporaryFilename = Path.Combine(tempDirectory, excelSession.WorkbookName);
            // The extension is always forced to xlsm; for example, a workbook named "Plan.xltm"
            // becomes "<temp>\Plan.xlsm".
            temporaryFilename = Path.ChangeExtension(temporaryFilename, EXCEL_WORKBOOK_EXTENSION);

            Logger.DebugFormat("Saving excel template in temporary file '{0}'", temporaryFilename);

            excelSession.SaveAs(temporaryFilename);
        }

        // Cleans up the temporary working directory.
        private void TryCleanupTempFile()
        {
            // If the directory cannot be removed now, for example because a file is still locked,
            // it is queued for later cleanup instead.
            if (!TemporaryFileCleaner.TryCleanTempDirectory(tempDirectory))
            {
                TemporaryFileCleaner.Instance.AddDirectoryToCleanupList(tempDirectory);
            }
        }

        // The function to handle the save event within SelneRel.
        private void HandleOnBeforeSaveEvent(BeforeSaveEventArgs beforeSaveEventArgs)
        {
            if (scenario == null)
            {
                HandleOnBeforeSaveEventNewScenario();
            }
            else
            {
                HandleOnBeforeSaveEventExisingScenario(beforeSaveEventArgs);
            }

            // The native Excel save is always cancelled, whatever the user chose. Every outcome
            // has already been handled above: a scenario write, a deferred workbook save through
            // AfterSave, or nothing on Cancel.
            beforeSaveEventArgs.Cancel = true;
        }

        private void HandleOnBeforeSaveEventExisingScenario(BeforeSaveEventArgs beforeSaveEventArgs)
        {
            Logger.Debug("On before saving exising excel scenario.");

            // SaveAsUi distinguishes "Save As" from a plain save. A plain save always overwrites
            // the existing scenario without asking.
            if (beforeSaveEventArgs.SaveAsUi)
            {
                var resultState = ChooseNameWindow.ChooseName(CreateSaveFileName(true),
                    VisibleButtons.SaveAsExcelWorkbook | VisibleButtons.Override | VisibleButtons.Cancel);

                if (resultState.ResultState == ChooseNameDialogResultState.Cancel)
                {
                    Logger.Debug("On before saving exising excel scenario: Operation cancelled.");
                }
                else if (resultState.ResultState == ChooseNameDialogResultState.SaveAsExcelWorkbook)
                {
                    Logger.Debug("On before saving exising excel scenario: User wants to save as an excel workbook.");

                    // The workbook save is deferred to AfterSave. Saved is forced to false so that
                    // SaveAsExcelWorkbook later reads a Saved value set by its own SaveAs call,
                    // not one left over from earlier.
                    excelSession.AfterSave += ExcelSessionAfterSave;
                    excelSession.Saved = false;
                }
                else if (resultState.ResultState == ChooseNameDialogResultState.SaveInSelneRel)
                {
                    Logger.Debug("On before saving exising excel scenario: Save as a new excel scenario.");

                    SaveAsSelneRelScenario(resultState.Filename, resultState.Comment);
                }
                else
                {
                    Logger.Debug("On before saving exising excel scenario: Override existing scenario.");

                    SaveSelneRelScenario(false);
                }
            }
            else
            {
                Logger.Debug("On before saving exising excel scenario: Override existing scenario.");

                SaveSelneRelScenario(false);
            }
        }

        private void HandleOnBeforeSaveEventNewScenario()
        {
            var resultState = ChooseNameWindow.ChooseName(CreateSaveFileName(),
                VisibleButtons.SaveInSelneRel | VisibleButtons.SaveAsExcelWorkbook | VisibleButtons.Cancel);

            if (resultState.ResultState != ChooseNameDialogResultState.Cancel)
            {
                if (resultState.ResultState == ChooseNameDialogResultState.SaveAsExcelWorkbook)
                {
                    // Same deferral as for an existing scenario: subscribe to AfterSave and clear
                    // Saved before the workbook save happens.
                    excelSession.AfterSave += ExcelSessionAfterSave;
                    excelSession.Saved = false;
                }
                else
                {
                    SaveAsSelneRelScenario(resultState.Filename, resultState.Comment);
                }
            }
        }

        private void HandleOnAfterSaveEvent()
        {
            // Unsubscribe first so this one-shot handler runs only once per deferred save.
            excelSession.AfterSave -= ExcelSessionAfterSave;

            SaveAsExcelWorkbook();
        }

        // The function to handle the on before close event within SelneRel.
        private void HandleOnBeforeCloseEvent(BeforeCloseEventArgs beforeCloseEventArgs)
        {
            if (excelSession.Saved)
            {
                BringToFrontManager.Instance.BringSelneRelToFront();

                // We are finished with this session, so we can safely dispose it.
                Dispose();

                return;
            }

            if (this.scenario == null)
            {
                var resultState = ChooseNameWindow.ChooseName(CreateSaveFileName(),
                    VisibleButtons.SaveInSelneRel | VisibleButtons.SaveAsExcelWorkbook |
                    VisibleButtons.Cancel | VisibleButtons.DontSave);

                if (resultState.ResultState == ChooseNameDialogResultState.Cancel)
                {
                    beforeCloseEventArgs.Cancel = true;
                }
                else if (resultState.ResultState == ChooseNameDialogResultState.DontSave)
                {
                    excelSession.Saved = true;
                }
                else if (resultState.ResultState == ChooseNameDialogResultState.SaveAsExcelWorkbook)
                {
                    // If the user abandons the file dialog, the close is cancelled so that no data
                    // is lost.
                    if (!SaveAsExcelWorkbook())
                    {
                        beforeCloseEventArgs.Cancel = true;
                    }
                }
                else
                {
                    SaveAsSelneRelScenario(resultState.Filename, resultState.Comment);
                }
            }
            else
            {
                // SaveSelneRelScenario returns true on user cancel, which maps directly onto
                // cancelling the close.
                beforeCloseEventArgs.Cancel = SaveSelneRelScenario(true);
            }

            if (!beforeCloseEventArgs.Cancel)
            {
                BringToFrontManager.Instance.BringSelneRelToFront();

                // We are finished with this session, so we can safely dispose it.
                Dispose();
            }
        }

        // Saves the current excel workbook within a SelneRel internal excel scenario. The given
        // file name will be used as a tile for the excel scenario.
        private void SaveAsSelneRelScenario(string scenarioName, string scenarioComment)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                ICollection<NamedRange> namedRanges = ExcelFunctions.ReadValues(excelSession,
                    SelneRelValuesFilter.Instance);
                scenario = ExcelDataConverter.ConvertToExcelScenario(namedRanges, scenarioName, scenarioComment);
                // The template id and version are stored with the scenario. CreateSaveFileName
                // later matches scenarios to their template by this id.
                scenario.ExcelTemplateId = excelTemplate.Id;
                scenario.ExcelTemplateVersion = excelTemplate.Version;
                // The Repository will send a message and update the UI. 
                Repository.Instance.ExcelScenarios.AddExcelScenario(scenario);
                // Marked saved only after the scenario has been added, so a failing read or add
                // leaves the workbook flagged as unsaved.
                excelSession.Saved = true;
            }
        }

        // Saves the current excel workbook within SelneRel to an existing new scenario.
        private bool SaveSelneRelScenario(bool confirmOverride)
        {
            bool cancel = false;
            bool saveData = true;

            if (confirmOverride)
            {
                var result = ExcelFunctions.AskUserWhereToSaveScenario(excelSession);
                // Yes overwrites the scenario. No leaves the scenario unchanged but still marks
                // the workbook as saved. Cancel changes nothing and returns true.
                saveData = result == MessageBoxResult.Yes;
                if (result == MessageBoxResult.Cancel)
                {
                    // On cancel, Excel is brought back to the front so the user can keep editing
                    // the workbook.
                    BringToFrontManager.Instance.BringExcelToFront();
                    cancel = true;
                }
            }

            if (saveData)
            {
                UpdateExcelScenario();
            }
            else if (!cancel)
            {
                excelSession.Saved = true;
            }

            return cancel;
        }

        // Saves the current excel workbook as an excel workbook.
        private bool SaveAsExcelWorkbook()
        {
            bool fileWasSaved = false;

            // A new session proposes a generated name; an existing scenario proposes its own
            // title.
            string filename = (scenario == null) ? CreateSaveFileName() : scenario.Title;
            string saveAsFilename = excelSession.GetSaveAsFileName(filename);

            if (!string.IsNullOrEmpty(saveAsFilename))
            {
                // We unregister our event handler so we are safely able to dispose this excel
                // session within the save as method of the excel session.
                UnSubscribeEvents();

                excelSession.SaveAs(saveAsFilename);

                // Saved reflects whether SaveAs actually wrote the file. An empty path from
                // GetSaveAsFileName skips all of this and returns false.
                fileWasSaved = excelSession.Saved;

                // Only dispose if the file was saved. Otherwise we don't need to unsubcribe events.
                if (fileWasSaved)
                {
                    Dispose();
                }
            }

            return fileWasSaved;
        }

        // Updates an existing excel scenario with the current cell values from excel.
        private void UpdateExcelScenario()
        {
            Logger.DebugFormat("Updating exinsting excel scenarion '{0}'", scenario.Title);

            using (ProgressIndicator.ShowProgressIndicator())
            {
                var namedRanges = ExcelFunctions.ReadValues(excelSession, SelneRelValuesFilter.Instance);

                ExcelDataConverter.UpdateExcelScenario(scenario, namedRanges);
                excelSession.Saved = true;
            }
        }

        // Creates a name for a new excelscenario, based on the excel template title.
        private string CreateSaveFileName(bool filenameIsCopy = false)
        {
            // Template ids are compared ordinally ignoring case. Titles below are compared using
            // the current culture ignoring case.
            var existingInstances = Repository
                .Instance
                .ExcelScenarios
                .GetExcelScenarios()
                .Where(p => string.Equals(p.ExcelTemplateId, excelTemplate.Id, StringComparison.OrdinalIgnoreCase))
                .ToList();

            var name = filenameIsCopy
                ? scenario.Title
                : excelTemplate.Title;

            // remove forbidden characters
            name = CleanFileName(name);

            int nextInstance = 1;
            // The loop runs until the name is unique among scenarios of this template. For
            // example, with a template "Budget" and existing "Budget" and "Budget #1", the result
            // is "Budget #2" with the template "{0} #{1}". In copy mode the suffix is appended to
            // the current name on each pass.
            while (existingInstances.Any(p => string.Equals(p.Title, name, StringComparison.CurrentCultureIgnoreCase)))
            {
                if (filenameIsCopy)
                {
                    name = string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.ExcelScenarioSaveNameTemplate,
                        name,
                        Properties.Resources.ExcelScenarioSaveCopySuffix);
                }
                else
                {
                    // The name is rebuilt from the original template title each time, so numbers
                    // do not accumulate, for example "Budget #2" rather than "Budget #1 #2".
                    name = string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.ExcelScenarioSaveNameTemplate,
                        excelTemplate.Title,
                        nextInstance);
                }

                // remove forbidden characters
                name = CleanFileName(name);

                nextInstance++;
            }

            return name;
        }

        private string CleanFileName(string fileName)
        {
            // Each character invalid in a file name is replaced with '_'; for example, "A/B"
            // becomes "A_B".
            foreach (char invalidFileChar in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(invalidFileChar, '_');
            }

            return fileName;
        }
        #region Disposal

        /// <summary>
        /// Finalizer function of the TaxExcelSession class.
        /// </summary>
        ~TaxExcelSession()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by the TaxExcelSession class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases used resources.
        /// </summary>
        /// <param name="disposing">
        /// If <code>true</code> suppresses the finalize call.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing and the disposed notification happen only on an explicit Dispose, not
            // in the finalizer.
            if (disposing && excelSession != null)
            {
                try
                {
                    UnSubscribeEvents();
                }
                finally
                {
                    // Raised inside finally so listeners are notified even if unsubscribing
                    // throws.
                    if (TaxExcelSessionDisposed != null)
                    {
                        TaxExcelSessionDisposed(this, new EventArgs());
                    }
                }
            }

            // This has to be outside the disposing check because the managed components need to 
            // be deconstructed before the dispose call, but Dispose needs the native pointer to
            // the excel application to clean up the native resources.
            if (excelSession != null)
            {
                // Nulling the field makes a repeated Dispose, from the handlers here or from the
                // finalizer, a no-op. The temporary directory is cleaned up once, after the
                // session has released the file.
                excelSession.Dispose();
                excelSession = null;

                TryCleanupTempFile();
            }
        }

        #endregion Disposal

        // ==============================================================================================
        // Fields

        // The excel session instance represents the native excel file.
        private ExcelSession excelSession;

        // The excel template file which corresponds to this excel session.
        private readonly ExcelTemplate excelTemplate;

        // The scenario which corresponds to this excel session. The session can also be a new session.
        // In this case the scenario is null.
        private ExcelScenario scenario;

        // The temporary directory we are using to store the excel file.
        private string tempDirectory;
    }
}
