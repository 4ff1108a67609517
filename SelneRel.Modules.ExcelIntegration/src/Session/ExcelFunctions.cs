/*
 * Drives the Tax Analyzer workbook flows in Excel: writing the application's current data into an
 * Excel instance that is already running, opening a template workbook filled with either current
 * data or a saved scenario, and reading named-range values back. Data moves between the
 * application and Excel only through the Tax Analyzer COM add-in, which takes and returns lists of
 * NamedRange as binary-serialized byte arrays. Opening a workbook first makes sure the add-in is
 * registered and enabled. It then adds an optional logo to the page header, fills the values and
 * hands the session to ExcelSessionManager. Each public flow runs inside a statistics duration and
 * a progress indicator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.Logic;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;
using LorroTia.SelneRel.Modules.ExcelIntegration.Settings;
using LorroTia.SelneRel.Modules.ExcelLogic;
using LorroTia.SelneRel.Modules.ExcelLogic.Logic;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    internal static class ExcelFunctions
    {
        #region Private Fields

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (ExcelFunctions));

        /// <summary>
        /// Name under which GetComAddIn looks up the COM add-in used by FillValues, ReadValues and
        /// AskUserWhereToSaveScenario; when that lookup returns null, each of them skips its work.
        /// </summary>
        private const string TAX_ANALYZER_COM_ADDIN_NAME = "TaxAnalyzer.AddinModule";

        /// <summary>
        /// Title of the XLL add-in; together with the two loader file names below it is passed both
        /// to the enabled check and to OpenWorkbook.
        /// </summary>
        private const string TAX_ANALYZER_XLL_ADDIN_TITLE = "TaxAnalyzerXLLAddIn";

        /// <summary>
        /// Loader file names for 32-bit and 64-bit Excel; every call site passes both of them
        /// together.
        /// </summary>
        private const string TAX_ANALYZER_XLL_ADDIN_NAME_32_BIT = "adxloader.SelneRel.TaxAnalyzer.Addin.dll";

        private const string TAX_ANALYZER_XLL_ADDIN_NAME_64_BIT = "adxloader64.SelneRel.TaxAnalyzer.Addin.dll";

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes current data into an Excel instance that is already running instead of opening a
        /// new workbook. The session is fetched only for this update and disposed in the finally
        /// block, so it is never registered with ExcelSessionManager.
        /// </summary>
        public static void UpdateExcelValues()
        {
            string description = "Update excel Values";
            using (StatisticsManager.Instance.LogStatisticsDuration((int) StatisticOperation.UpdateExcelValues, description))
            {
                ExcelSession excelSession = null;
                try
                {
                    using (var progress = ProgressIndicator.ShowProgressIndicator())
                    {
                        // GetExistingSession yields null when no running instance is found; the
                        // message for that case is shown after the using block, so the progress
                        // indicator has closed before the dialog appears.
                        excelSession = ExcelSession.GetExistingSession();
                        if (excelSession != null)
                        {
                            SetCustomExcelTemplateImageToPageHeader(excelSession);
                            // Passes freezeExcel as true, while both open paths keep the default
                            // false.
                            FillCurrentValues(excelSession, true);
                            BringToFrontManager.Instance.BringExcelToFront();
                        }
                    }
                    if (excelSession == null)
                    {
                        DXMessageBox.Show(Application.Current.MainWindow, Resources.MessageRunningExcelInstanceNotFound);
                    }
                }
                catch (ArgumentException exception)
                {
                    // An ArgumentException is treated as Excel not being installed: the user is
                    // warned and the method returns normally, whereas any other exception is
                    // logged and rethrown.
                    Logger.Warn("Excel is not installed", exception);
                    DXMessageBox.Show(Application.Current.MainWindow, 
                        Resources.ExcelIsNotInstalledText, 
                        Resources.ExcelIsNotInstalledTitle, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Warning);
                }
                catch (Exception exception)
                {
                    Logger.Error("Updating excel values in existing excel instance failed", exception);
                    throw;
                }
                finally
                {
                    // Disposed on every path, success included, because this method keeps no
                    // reference to the session.
                    excelSession?.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens the template workbook with the Tax Analyzer XLL add-in requested, fills it with
        /// current application data, and registers a TaxExcelSession with a null scenario before
        /// making Excel visible. Unlike UpdateExcelValues, the session is disposed here only on
        /// failure; on success it is kept by ExcelSessionManager.
        /// </summary>
        public static void OpenTemplate(ExcelTemplate template)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            // A null template.Id is replaced with an empty string, so the description still
            // formats, e.g. "Open template ".
            string description = string.Format(
                CultureInfo.InvariantCulture,
                "Open template {0}",
                template.Id ?? string.Empty);
            using (StatisticsManager.Instance.LogStatisticsDuration((int)StatisticOperation.OpenTemplate, description))
            {
                ExcelSession excelSession = null;
                try
                {
                    using (var progress = ProgressIndicator.ShowProgressIndicator())
                    {
                        // When registration fails or the add-in is disabled,
                        // EnsureTaxAnalyzerRegistered has already warned the user, so the method
                        // just returns without creating a session.
                        if (!EnsureTaxAnalyzerRegistered())
                        {
                            return;
                        }

                        using (Logger.PerformanceTime($"Opening excel template '{template.Title}'"))
                        {
                            // The add-in list pairs the XLL title with both loader file names, the
                            // same identifiers EnsureTaxAnalyzerRegistered has just checked.
                            excelSession = ExcelSession.OpenWorkbook(template.Path, null,
                                new List<KeyValuePair<string, List<string>>>
                                    {
                                        new KeyValuePair<string, List<string>>(TAX_ANALYZER_XLL_ADDIN_TITLE,
                                            new List<string>
                                                {TAX_ANALYZER_XLL_ADDIN_NAME_32_BIT, TAX_ANALYZER_XLL_ADDIN_NAME_64_BIT})
                                    });
                            // Logo failures are caught and reported inside this call, so they do
                            // not stop the workbook from opening.
                            SetCustomExcelTemplateImageToPageHeader(excelSession);
                            FillCurrentValues(excelSession);

                            TaxExcelSession taxExcelSession = new TaxExcelSession(excelSession, template, null);
                            ExcelSessionManager.Instance.AddSession(taxExcelSession);
                            // Excel is made visible only after the values are filled and the
                            // session is registered.
                            excelSession.Visible = true;
                            BringToFrontManager.Instance.BringExcelToFront();
                        }
                    }
                }
                catch (ArgumentException exception)
                {
                    Logger.Warn("Excel is not installed", exception);
                    DXMessageBox.Show(Application.Current.MainWindow, 
                        Resources.ExcelIsNotInstalledText,
                        Resources.ExcelIsNotInstalledTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    // The exception is not rethrown here, so any session opened before the failure
                    // is released at this point.
                    excelSession?.Dispose();
                }
                catch (Exception exception)
                {
                    // The message is only formatted when error logging is enabled.
                    if (Logger.IsErrorEnabled)
                    {
                        string logMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            "Open excel template '{0}' failed",
                            template.Title);
                        Logger.Error(logMessage, exception);
                    }
                    excelSession?.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Follows the same steps as OpenTemplate, but fills the workbook from the given scenario
        /// instead of current application data and stores that scenario in the TaxExcelSession.
        /// Both arguments are required.
        /// </summary>
        public static void OpenExcelSceanrio(ExcelTemplate template, ExcelScenario scenario)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }
            if (scenario == null)
            {
                throw new ArgumentNullException(nameof(scenario));
            }

            // The statistics description uses the template Id, not the scenario's.
            string description = string.Format(
                CultureInfo.InvariantCulture,
                "Open excel scenario {0}",
                template.Id ?? string.Empty);
            using (StatisticsManager.Instance.LogStatisticsDuration((int) StatisticOperation.OpenExcelScenario, description))
            {
                ExcelSession excelSession = null;
                try
                {
                    using (var progress = ProgressIndicator.ShowProgressIndicator())
                    {
                        if (!EnsureTaxAnalyzerRegistered())
                        {
                            return;
                        }

                        using (Logger.PerformanceTime(
                            $"Opening excel template '{template.Title}' with scenario '{scenario.Title}'"))
                        {
                            excelSession = ExcelSession.OpenWorkbook(template.Path, null,
                                new List<KeyValuePair<string, List<string>>>
                                    {
                                        new KeyValuePair<string, List<string>>(TAX_ANALYZER_XLL_ADDIN_TITLE,
                                            new List<string>
                                                {TAX_ANALYZER_XLL_ADDIN_NAME_32_BIT, TAX_ANALYZER_XLL_ADDIN_NAME_64_BIT})
                                    });
                            SetCustomExcelTemplateImageToPageHeader(excelSession);
                            // Only the scenario's ranges are written; unlike FillCurrentValues, no
                            // language ranges are appended.
                            var namedRanges = ExcelDataConverter.ConvertToExcelData(scenario);
                            FillValues(excelSession, namedRanges);

                            TaxExcelSession taxExcelSession = new TaxExcelSession(excelSession, template, scenario);
                            ExcelSessionManager.Instance.AddSession(taxExcelSession);
                            excelSession.Visible = true;
                            BringToFrontManager.Instance.BringExcelToFront();
                        }
                    }
                }
                catch (ArgumentException exception)
                {
                    Logger.Warn("Excel is not installed", exception);
                    DXMessageBox.Show(Application.Current.MainWindow, Resources.ExcelIsNotInstalledText, 
                        Resources.ExcelIsNotInstalledTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    excelSession?.Dispose();
                }
                catch (Exception exception)
                {
                    if (Logger.IsErrorEnabled)
                    {
                        string logMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            "Open excel scenario '{0}' using template '{1}' failed",
                            scenario.Title, 
                            template.Title);
                        Logger.Error(logMessage, exception);
                    }
                    excelSession?.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads every named range back from the workbook through the COM add-in and keeps those
        /// the filter accepts. It returns null when the add-in is not found, but throws
        /// InvalidOperationException when a found add-in returns no bytes, so callers can tell the
        /// two cases apart.
        /// </summary>
        public static ICollection<NamedRange> ReadValues(ExcelSession excelSession, IFilter filter = null)
        {

            dynamic taxAnalyzerCOMAddin = excelSession.GetComAddIn(TAX_ANALYZER_COM_ADDIN_NAME);
            if (taxAnalyzerCOMAddin == null)
            {
                return null;
            }

            // The add-in is called through dynamic, so the member name and its bool argument are
            // bound only at run time.
            byte[] bytes = taxAnalyzerCOMAddin.ReadValues(true);

            if (bytes == null)
            {
                throw new InvalidOperationException("Unable to read values from Excel through TaxAnalyzer COM Addin");
            }

            var rangesList = bytes.DeserializeBinary<List<NamedRange>>();

            // Without a filter a DummyFilter stands in, so DoProcess below can be called without a
            // null check.
            if (filter == null)
            {
                filter = new DummyFilter();
            }

            // Null entries are dropped before filtering, so Name is never read from null; the
            // result is a new list.
            return rangesList
                .Where(namedRange => namedRange != null && filter.DoProcess(namedRange.Name))
                .ToList();
        }

        /// <summary>
        /// Leaves the save-location question to the COM add-in and casts its integer answer to
        /// MessageBoxResult. If the add-in is not found, the user is warned and Cancel is returned.
        /// </summary>
        public static MessageBoxResult AskUserWhereToSaveScenario(ExcelSession excelSession)
        {
            dynamic taxAnalyzerCOMAddin = excelSession.GetComAddIn(TAX_ANALYZER_COM_ADDIN_NAME);
            if (taxAnalyzerCOMAddin == null)
            {
                DXMessageBox.Show(Application.Current.MainWindow, Resources.TaxAnalyzerNotRegisteredText, 
                    Resources.TaxAnalyzerNotRegisteredTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                return MessageBoxResult.Cancel;
            }

            return (MessageBoxResult)taxAnalyzerCOMAddin.AskUserWhereToSaveScenario();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gathers current module data and the language object, converts both to named ranges in
        /// one list and writes them with a single FillValues call. For example, 40 module ranges
        /// plus 2 language ranges reach the add-in as one payload of 42.
        /// </summary>
        private static void FillCurrentValues(ExcelSession excelSession, bool freezeExcel = false)
        {
            ModuleDataCollectionLogic collectionLogic = new ModuleDataCollectionLogic();
            var moduleData = collectionLogic.CollectData();
            IList<NamedRange> namedRanges = ExcelDataConverter.ConvertToExcelData(moduleData);
            var languageObject = LanguageHelper.GetLanguageObject();
            var languageData = ExcelDataConverter.ConvertToExcelData(new Collection<ExportObject>
                {
                    languageObject
                });
            // The language ranges follow the module ranges in the same list.
            namedRanges.AddRange(languageData);

            FillValues(excelSession, namedRanges, freezeExcel);
        }

        /// <summary>
        /// Adds the configured logo to the page header. A blank or non-existent LogoPath skips the
        /// logo silently; any exception is logged and shown to the user but not rethrown, so the
        /// caller carries on.
        /// </summary>
        private static void SetCustomExcelTemplateImageToPageHeader(ExcelSession excelSession)
        {
            try
            {
                string template = ExcelSettingsHandler.Instance.LogoPath;
                if (string.IsNullOrWhiteSpace(template) || !File.Exists(template))
                {
                    return;
                }
                var templateHeight = ExcelSettingsHandler.Instance.LogoHeight;

                excelSession.SetCustomExcelTemplateImageToPageHeader(template, templateHeight);
            }
            catch (Exception exception)
            {
                Logger.Warn("Failed to set custom logo to excel template.", exception);
                // The progress indicator is suspended around the dialog, because all three callers
                // run this while the indicator is shown.
                ProgressIndicator.Suspend(true);
                DXMessageBox.Show(Application.Current.MainWindow, Resources.FailedToSetCustomLogoToExcelTemplate,
                    Resources.ApplicationName);
                ProgressIndicator.Suspend(false);
            }
        }

        /// <summary>
        /// Serializes the whole list into one byte array and passes it to the add-in together with
        /// the freeze flag. If the add-in is not found, the user is warned and nothing is written,
        /// but no exception reaches the caller, so the open paths still register and show the
        /// session.
        /// </summary>
        private static void FillValues(ExcelSession excelSession, IList<NamedRange> namedRanges, bool freezeExcel = false)
        {
            dynamic taxAnalyzerCOMAddin = excelSession.GetComAddIn(TAX_ANALYZER_COM_ADDIN_NAME);
            if (taxAnalyzerCOMAddin == null)
            {
                DXMessageBox.Show(Application.Current.MainWindow, Resources.TaxAnalyzerNotRegisteredText,
                    Resources.TaxAnalyzerNotRegisteredTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            byte[] bytesToWrite = namedRanges.SerializeBinary();
            taxAnalyzerCOMAddin.FillValues(bytesToWrite, freezeExcel);
        }

        /// <summary>
        /// Returns true straight away if the add-in is already enabled. Otherwise it tries to
        /// register the add-in and then checks again, because a successful registration and an
        /// enabled add-in are tested separately. Each failing step shows its own warning and
        /// returns false.
        /// </summary>
        private static bool EnsureTaxAnalyzerRegistered()
        {
            if (!ExcelSession.IsAddinEnabled(TAX_ANALYZER_XLL_ADDIN_TITLE,
                    TAX_ANALYZER_XLL_ADDIN_NAME_32_BIT, TAX_ANALYZER_XLL_ADDIN_NAME_64_BIT, TAX_ANALYZER_COM_ADDIN_NAME))
            {
                var registrationSucceeded = ExcelSession.TryRegisterTaxAnalyzer();
                if (!registrationSucceeded)
                {
                    DXMessageBox.Show(Application.Current.MainWindow, Resources.UnableToRegisterTaxAnalyzerText,
                        Resources.UnableToRegisterTaxAnalyzerCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                if (!ExcelSession.IsAddinEnabled(TAX_ANALYZER_XLL_ADDIN_TITLE,
                        TAX_ANALYZER_XLL_ADDIN_NAME_32_BIT, TAX_ANALYZER_XLL_ADDIN_NAME_64_BIT, TAX_ANALYZER_COM_ADDIN_NAME))
                {
                    DXMessageBox.Show(Application.Current.MainWindow, Resources.TaxAnalyzerAddInDisabledText,
                        Resources.TaxAnalyzerAddInDisabledTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
