using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;

namespace LorroTia.EvriVia.Licensing.Client.Business.Logic
{
    /// <summary>
    /// Gathers what support needs: the settings, the stored licence and where it came from, the
    /// licence server's address and the last error.
    /// </summary>
    internal static class SupportInformationHelper
    {
        public static SupportInformation GetSupportInformation()
        {
            var settings = SettingHelper.Instance.Settings;
            // The profile copy wins. Without it, the application directory path is reported
            // whether or not that file exists.
            string profileLicensePath = Path.Combine(settings.UserProfileDirectory, settings.LicenseFileName);
            string serviceUri = GetServiceUri();

            // Any endpoint address containing "test", in any case, counts as Test. A missing
            // address counts as Live. IsFive is false when no licence is loaded.
            return new SupportInformation
            {
                UserProfileDirectory = settings.UserProfileDirectory,
                ApplicationDirectory = settings.ApplicationDirectory,
                LicenseFileName = settings.LicenseFileName,
                KeyFileName = settings.KeyFileName,
                LicenseCheckInterval = settings.LicenseCheckInterval,
                LicenseCheckRetryInterval = settings.LicenseCheckRetryInterval,
                LicenseCheckRetryCount = settings.LicenseCheckRetryCount,
                ProfileId = settings.ProfileId,
                LicenseString = FileHandler.LoadLicense(),
                ServiceUri = serviceUri,
                LicenseMode = serviceUri != null && serviceUri.IndexOf("test", StringComparison.OrdinalIgnoreCase) >= 0 ? LicenseMode.Test : LicenseMode.Live,
                CurrentLicensePath = File.Exists(profileLicensePath) ? profileLicensePath : Path.Combine(settings.ApplicationDirectory, settings.LicenseFileName),
                LastException = LicenseHandler.Instance.LastException,
                IsFive = LicenseHandler.Instance.GetLicense()?.LicenseInformation.IsFive ?? false
            };
        }

        /// <summary>
        /// The address of the licensing endpoint in the application's configuration, or null.
        /// </summary>
        private static string GetServiceUri()
        {
            // The cast gives null when the section is absent. The endpoint name comparison is
            // case-sensitive, and no match gives null.
            var client = ConfigurationManager.GetSection("system.serviceModel/client") as ClientSection;
            return client?.Endpoints.Cast<ChannelEndpointElement>()
                .FirstOrDefault(e => e.Name == Properties.Settings.Default.LicensingServiceEndpointName)?.Address?.ToString();
        }
    }
}
