/*
 * Reads the Excel version number from the registry once per process and keeps it in a static
 * field. Later calls return the cached number. It returns 0 when a key is missing or no number is
 * found.
 */
using Microsoft.Win32;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper
{
    public static class ExcelVersionHelper
    {
        #region Fields

        private const string EXCEL_APPLICATION_REGISTRY_KEY = "Excel.Application";

        private const string EXCEL_VERSION_REGISTRY_KEY = "CurVer";

        /// <summary>
        /// Stays null until the first call. After that it holds the result, including a 0 from a
        /// failed lookup, so the registry is never read again in this process.
        /// </summary>
        private static int? excelVersion;

        private static readonly LorroTia.EvriVia.Logging.ILogger Logger = LorroTia.EvriVia.Logging.LogManager.GetLogger(typeof(ExcelVersionHelper));

        #endregion

        #region Public methods

        /// <summary>
        ///   Gets the version of the currently used Excel application.
        /// </summary>
        /// <returns>The version of used Excel application.</returns>
        public static int GetCurrentExcelVersion()
        {
            if (excelVersion == null)
            {
                int result = 0;
                // Opens the key under HKEY_CLASSES_ROOT. A missing key at either step only logs a
                // warning and leaves result at 0.
                RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(EXCEL_APPLICATION_REGISTRY_KEY);
                if (rootKey == null)
                {
                    Logger.WarnFormat("Default language was not set because no registry key with name '{0}' was not found.", EXCEL_APPLICATION_REGISTRY_KEY);
                }
                else
                {
                    RegistryKey versionKey = rootKey.OpenSubKey(EXCEL_VERSION_REGISTRY_KEY);
                    if (versionKey == null)
                    {
                        Logger.WarnFormat("Default language was not set because no registry key with name '{0}' was found.", EXCEL_VERSION_REGISTRY_KEY);
                    }
                    else
                    {
                        // Reads the key's default, unnamed value.
                        var excelVersionString = versionKey.GetValue(string.Empty).ToString();
                        // Counts down so the largest number contained in the text wins. For a
                        // value ending in ".12", 12 is tried and matched before 2 or 1. The match
                        // is a substring anywhere in the text, and numbers above 100 are never
                        // found.
                        for (int i = 100; i > 0; i--)
                        {
                            if (excelVersionString.Contains(i.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                            {
                                result = i;
                                break;
                            }
                        }
                    }
                }

                excelVersion = result;
            }

            return (int)excelVersion;
        }

        #endregion
    }
}
