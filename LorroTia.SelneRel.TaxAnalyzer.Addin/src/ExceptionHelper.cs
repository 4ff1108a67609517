/*
 * Logs exceptions with workbook and environment context and shows error UI to the user.
 * LogException builds a message with the active workbook name, user culture, process bitness and
 * Excel version, then chooses a log level. ShowExceptionDialog first searches the exception chain
 * for a missing forms interop library; if found, a message box offers a help page in place of the
 * generic feedback window, which otherwise receives the recent in-memory log entries and the
 * exception.
 */
using System;
using System.Globalization;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Logging.Appender;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Properties;
using LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface;
using LorroTia.SelneRel.ViewModel.Feedback;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Extension method; both the exception and the logger are required.
        /// </summary>
        public static void LogException(this Exception exception, ILogger logger, bool logAsFatal = false)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            var workbookName = ExcelHandler.Instance.ActiveWorkbook == null ? "workbook is null" : ExcelHandler.Instance.ActiveWorkbook.Name;
            // The culture name is reported only when a workbook is active; otherwise the same
            // placeholder text as the workbook name is logged.
            var workbookLanguage = ExcelHandler.Instance.ActiveWorkbook == null ? "workbook is null" : LanguageHandler.Instance.UserCultureInfo.Name;

            var exceptionMessage = string.Format(
                CultureInfo.InvariantCulture,
                "Exception message '{0}', Workbook '{1}', User Language '{2}', Excel is 64-bit '{3}', Excel version '{4}' ",
                exception.Message,
                workbookName,
                workbookLanguage,
                Environment.Is64BitProcess,
                ExcelVersionHelper.GetCurrentExcelVersion());

            // An InvalidCastException is logged as a warning even when logAsFatal is true; any
            // other exception is fatal when the flag is set and an error otherwise.
            if (exception is InvalidCastException)
            {
                logger.Warn(exceptionMessage, exception);
            }
            else if (logAsFatal)
            {
                logger.Fatal(exceptionMessage, exception);
            }
            else
            {
                logger.Error(exceptionMessage, exception);
            }
        }

        public static void ShowExceptionDialog(Exception exception)
        {
            if (!HandleInteropNotInstalled(exception))
            {
                // The entries come from MemoryLogAppender.Default, which
                // ConfigurationHandler.Configure registers as a log appender.
                UnhandledExceptionWindow window = new UnhandledExceptionWindow(new FeedbackViewModel(MemoryLogAppender.Default.GetLogEntries(), exception));
                window.ShowDialog();
            }
        }

        /// <summary>
        /// Returns true whenever the exception is the interop case, whether the user answers Yes or
        /// No, so the generic dialog is skipped either way.
        /// </summary>
        private static bool HandleInteropNotInstalled(Exception exception)
        {
            if (ExceptionHelper.IsInteropNotInstalledException(exception))
            {
                var result = MessageBoxHelper.Show(Resources.InteropsNotInstalledMessage, Resources.InteropsNotInstalledTitle,
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Hand);

                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    // Picks the help page by three-letter ISO language name: "deu", "fra" and
                    // "ita" each have their own page, and any other language, for example "eng",
                    // opens the default one.
                    switch (LanguageHandler.Instance.UserCultureInfo.ThreeLetterISOLanguageName)
                    {
                        case "deu":
                            System.Diagnostics.Process.Start("https://support.office.com/de-de/article/Verwenden-des-Offlineinstallationsprogramms-f%C3%BCr-Office-2016-f0a85fe7-118f-41cb-a791-d59cef96ad1c");
                            break;
                        case "fra":
                            System.Diagnostics.Process.Start("https://support.office.com/fr-fr/article/Utiliser-le-programme-d-installation-hors-connexion-d-Office-2016-f0a85fe7-118f-41cb-a791-d59cef96ad1c?omkt=fr-CH&ui=fr-FR&rs=fr-CH&ad=CH");
                            break;
                        case "ita":
                            System.Diagnostics.Process.Start("https://support.office.com/it-it/article/Usare-il-programma-di-installazione-offline-di-Office-2016-f0a85fe7-118f-41cb-a791-d59cef96ad1c?omkt=it-IT&ui=it-IT&rs=it-IT&ad=IT");
                            break;
                        default:
                            System.Diagnostics.Process.Start("https://support.office.com/en-us/article/Use-the-Office-2016-offline-installer-f0a85fe7-118f-41cb-a791-d59cef96ad1c?omkt=en-US&ui=en-US&rs=en-US&ad=US");
                            break;
                    }
                }

                return true;
            }

            return false;
        }

        private static bool IsInteropNotInstalledException(Exception exception)
        {
            // Matches the exact type, so subclasses of FileNotFoundException do not count, and the
            // message must contain the forms interop assembly name.
            if (exception.GetType() == typeof(System.IO.FileNotFoundException) && !string.IsNullOrEmpty(exception.Message) && exception.Message.Contains(@"Microsoft.Vbe.Interop.Forms"))
            {
                return true;
            }

            // Recurses down the InnerException chain and stops at the first exception that has no
            // inner exception.
            if (exception.InnerException != null)
            {
                return ExceptionHelper.IsInteropNotInstalledException(exception.InnerException);
            }

            return false;
        }
    }
}
