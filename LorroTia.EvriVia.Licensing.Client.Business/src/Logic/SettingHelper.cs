using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;
using LorroTia.EvriVia.Licensing.Client.Business.Properties;

namespace LorroTia.EvriVia.Licensing.Client.Business.Logic
{
    /// <summary>
    /// The licensing settings from the application's settings: the licence directory in the user's
    /// application data, the application directory, file names, check intervals, and the profile id
    /// of this user on this machine.
    /// </summary>
    internal sealed class SettingHelper
    {
        private static readonly Lazy<SettingHelper> LazyInstance = new Lazy<SettingHelper>(() => new SettingHelper());

        public static SettingHelper Instance => LazyInstance.Value;

        public SettingsContainer Settings { get; }

        private SettingHelper()
        {
            var settings = Properties.Settings.Default;
            Settings = new SettingsContainer
            {
                UserProfileDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), settings.LicenceDirectoryName),
                ApplicationDirectory = AppDomain.CurrentDomain.BaseDirectory,
                LicenseFileName = settings.LicenseFileName,
                KeyFileName = settings.KeyFileName,
                LicenseCheckInterval = settings.CheckInterval,
                LicenseCheckRetryInterval = settings.CheckRetryInterval,
                LicenseCheckRetryCount = settings.CheckRetryCount,
                ProfileId = CreateProfileId()
            };
        }

        /// <summary>
        /// The same id for the same user on the same machine.
        /// </summary>
        private static string CreateProfileId()
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
                return new Guid(hash).ToString();
            }
        }
    }
}
