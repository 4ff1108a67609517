using System;
using LorroTia.EvriVia.Logging;
using Microsoft.Win32;

namespace LorroTia.SelneRel.TaxAnalyzer.Registration
{
    /// <summary>
    /// Registers the TaxAnalyzer COM add-in for Excel for the current user: the add-in key Office reads at
    /// start-up, loading the add-in at every start (LoadBehavior 3).
    /// </summary>
    public static class Registrator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Registrator));

        private const string ADDIN_KEY = @"Software\Microsoft\Office\Excel\Addins\TaxAnalyzer.AddinModule";

        private const int LOAD_AT_STARTUP = 3;

        /// <summary>
        /// Writes the add-in key; false when it could not be written.
        /// </summary>
        public static bool Register()
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(ADDIN_KEY))
                {
                    key.SetValue("FriendlyName", "TaxAnalyzer");
                    key.SetValue("Description", "TaxAnalyzer add-in");
                    key.SetValue("LoadBehavior", LOAD_AT_STARTUP, RegistryValueKind.DWord);
                }

                return true;
            }
            catch (Exception exception)
            {
                Logger.Warn("Registering the TaxAnalyzer add-in failed", exception);
                return false;
            }
        }

        /// <summary>
        /// Removes the add-in key; true also when it was not there.
        /// </summary>
        public static bool Unregister()
        {
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(ADDIN_KEY, false);
                return true;
            }
            catch (Exception exception)
            {
                Logger.Warn("Unregistering the TaxAnalyzer add-in failed", exception);
                return false;
            }
        }
    }
}
