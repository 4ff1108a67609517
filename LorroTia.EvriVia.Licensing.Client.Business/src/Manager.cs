using System;

using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Logic;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;
using LorroTia.EvriVia.Licensing.Common.LicenseContract;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Licensing.Client.Business.Service;

namespace LorroTia.EvriVia.Licensing.Client.Business
{
    /// <summary>
    /// Provides fonctionalities to handle licenses.
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Adds a handler to an event. The event is fired on license change.
        /// </summary>
        public static event EventHandler<EventArgs> LicenseChangedEvent
        {
            // Subscriptions are stored on LicenseHandler.Instance, not here. Removing a handler
            // only works when the same delegate that was added is passed back.
            add { LicenseHandler.Instance.LicenseChangedEvent += value; }
            remove { LicenseHandler.Instance.LicenseChangedEvent -= value; }
        }

        /// <summary>
        /// Adds a handler to an event. The event is fired on exception.
        /// </summary>
        public static event EventHandler<EventArgs> ExceptionChangedEvent
        {
            add { LicenseHandler.Instance.ExceptionChangedEvent += value; }
            remove { LicenseHandler.Instance.ExceptionChangedEvent -= value; }
        }

        /// <summary>
        /// All methods below share this logger. Each one logs its call and its outcome, and logs
        /// any exception before rethrowing it.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Manager));

        /// <summary>
        /// Checks the status of the key.
        /// </summary>
        /// <returns>An enumeration item with the status.</returns>
        public static KeyState CheckKey()
        {
            // Every method uses `throw;` rather than `throw ex;`, so callers get the original
            // exception with its stack trace after it has been logged.
            try
            {
                Logger.Info("CheckKey");
                var state = LicenseHandler.Instance.CheckKey();
                Logger.InfoFormat("CheckKey finished with state '{0}'.", state);
                return state;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the key and deletes the license.
        /// </summary>
        /// <param name="key">The licensee's key.</param>
        public static void SetKey(Guid key)
        {
            try
            {
                Logger.InfoFormat("SetKey called with key '{0}'", key);
                LicenseHandler.Instance.SetKey(key);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the key of the licensee.
        /// </summary>
        /// <returns>The key or null.</returns>
        public static Guid? GetKey()
        {
            try
            {
                Logger.Info("GetKey");
                // A null result means no readable key was found. Callers must handle null rather
                // than Guid.Empty.
                Guid? result = LicenseHandler.Instance.GetKey();
                Logger.InfoFormat("GetKey returned '{0}'.", result);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks the status of the License.
        /// </summary>
        /// <returns>An enumeration item with the status.</returns>
        public static LicenseState CheckLicense()
        {
            try
            {
                Logger.Info("CheckLicense");
                var state = LicenseHandler.Instance.CheckLicense();
                Logger.InfoFormat("CheckLicense finished with state '{0}'.", state);
                return state;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the license for the handler.
        /// </summary>
        /// <param name="license">The license in a base64 string.</param>
        public static void SetLicense(string license)
        {
            try
            {
                Logger.InfoFormat("SetLicense called with license '{0}'", license);
                LicenseHandler.Instance.SetLicense(license);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the local license with a new license. Communicates with the license server, if necessary.
        /// </summary>
        /// <param name="applicationVersion">The version for the license to check for.</param>
        /// <param name="additionalInfo">Additional Information to pass to server</param>
        public static void UpdateLicenseAsynchronous(string applicationVersion, string additionalInfo)
        {
            try
            {
                Logger.Info("UpdateLicenseAsynchronous");
                // Only exceptions thrown before this call returns reach the catch below. Failures
                // during the update itself are not logged or rethrown here.
                LicenseHandler.Instance.UpdateLicenseAsynchronous(applicationVersion, additionalInfo);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates the local license with a new license. Communicates with the license server, if necessary.
        /// This is a blocking method.
        /// </summary>
        /// <param name="applicationVersion">The version for the license to check for.</param>
        /// <param name="additionalInfo">Additional Information to pass to server</param>
        public static UpdateState UpdateLicenseSynchronous(string applicationVersion, string additionalInfo)
        {
            try
            {
                Logger.Info("UpdateLicenseSynchronous");
                // The caller blocks until the update finishes and gets the outcome as an
                // UpdateState instead of having to wait for an event.
                return LicenseHandler.Instance.UpdateLicenseSynchronous(applicationVersion, additionalInfo);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns wether or not the module is licensed.
        /// </summary>
        /// <param name="moduleId">The module id to check for.</param>
        /// <returns>True if licensed, false otherwise.</returns>
        public static Boolean IsModuleLicensed(Guid moduleId)
        {
            try
            {
                Logger.InfoFormat("IsModuleLicensed called with module id {0}", moduleId);
                var result = LicenseHandler.Instance.IsModuleLicensed(moduleId);
                Logger.InfoFormat("IsModuleLicensed finished with result '{0}'", result);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the license which is currently saved in memory.
        /// </summary>
        /// <returns>The license container.</returns>
        public static LicenseContainer GetLicense()
        {
            try
            {
                // This method logs at Debug rather than Info, so its calls do not show up in
                // Info-level logs.
                Logger.Debug("GetLicense called");
                var result = LicenseHandler.Instance.GetLicense();
                Logger.DebugFormat("GetLicense finished with result '{0}'", result);
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Support details come from SupportInformationHelper, not from LicenseHandler. The log
        /// entries for this call are written as "GetSettings".
        /// </summary>
        public static SupportInformation GetSupportInformation()
        {
            try
            {
                Logger.Debug("GetSettings called");
                var result = SupportInformationHelper.GetSupportInformation();
                Logger.Debug("GetSettings finished");
                return result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                throw;
            }
        }
    }
}
