/*
 * Connects the client to the licensing server. The constructor registers the service endpoint with
 * ServiceFactory, adding a username and password decrypted from the "licensingServiceConfig"
 * section when that section exists. GetLicense then forwards each request through the base class
 * Invoke. The GetMaxRetries and GetRetryInterval overrides feed the base class values taken from
 * SettingHelper settings.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Licensing.Client.Business.Logic;
using LorroTia.EvriVia.Licensing.Server.ServiceContract.Licensing;
using LorroTia.EvriVia.Services.WCF;
using LorroTia.EvriVia.Services.WCF.Params;
using LorroTia.EvriVia.Licensing.Client.Business.Properties;
using System;
using LorroTia.EvriVia.Utilities.Configuration;
using LorroTia.EvriVia.Utilities.Cryptography;
using System.Configuration;

namespace LorroTia.EvriVia.Licensing.Client.Business.Service
{
    internal sealed class LicensingServiceProxy : ServiceProxyBase<ILicensingServiceContract>, ILicensingServiceContract
    {
        /// <summary>
        /// Key and IV used to decrypt both stored credentials in InitializeFactory.
        /// </summary>
        private const string AES_KEY = "<AES_KEY_PLACEHOLDER>";
        private const string AES_IV = "<AES_IV_PLACEHOLDER>";

        public LicensingServiceProxy()
        {
            // Registration runs here, so the endpoint is known before any GetLicense call.
            InitializeFactory();
        }

        protected override void InitializeFactory()
        {
            var toRegister = new EndpointAndAuthConnectionParam
            {
                EndpointConfiguration = Settings.Default.LicensingServiceEndpointName
            };

            // If the section is missing or is not a ConfigHelper, the cast yields null and the
            // endpoint is registered without credentials.
            var licenseServiceConfig = ConfigurationManager.GetSection("licensingServiceConfig") as ConfigHelper;

            if (licenseServiceConfig != null)
            {
                // Config holds the username and password encrypted; each is decrypted with the
                // same key and IV.
                toRegister.UserName =
                    SymmetricEncryptionHelper
                    .Decrypt(licenseServiceConfig.Credentials.GetFromKey("username").Value, AES_KEY, AES_IV);
                toRegister.Password =
                    SymmetricEncryptionHelper.Decrypt(
                        licenseServiceConfig.Credentials.GetFromKey("password").Value, AES_KEY, AES_IV);
            }

            // The endpoint name comes from Settings.Default, whose default is "LicensingService".
            ServiceFactory.Instance.RegisterService<ILicensingServiceContract>(toRegister);
        }

        protected override int GetMaxRetries()
        {
            // Taken from settings, where it is the retry count used when the server cannot be
            // reached.
            return SettingHelper.Instance.Settings.LicenseCheckRetryCount;
        }

        protected override int GetRetryInterval()
        {
            // Interval in seconds, as SettingsContainer defines it.
            return SettingHelper.Instance.Settings.LicenseCheckRetryInterval;
        }

        #region Implementation of ILicensingServiceContract

        /// <summary>
        /// Checks if there is a new license for the given license key.
        /// </summary>
        /// <param name="licenseKey">The license key to check for.</param>
        /// <param name="profileGuid">The profile guid to check for</param>
        /// <param name="applicationVersion">Application version to check license for.</param>
        /// <param name="additionalInfo">Additional Information to pass to server</param>
        /// <returns>The result returned by the license server.</returns>
        public LicenseResult GetLicense(Guid licenseKey, string profileGuid, string applicationVersion, string additionalInfo)
        {
            try
            {
                return Invoke(s => s.GetLicense(licenseKey, profileGuid, applicationVersion, additionalInfo));
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat(ex.Message, ex);
                // Bare throw rethrows after logging and keeps the original stack trace for the
                // caller.
                throw;
            }
        }

        #endregion
    }
}
