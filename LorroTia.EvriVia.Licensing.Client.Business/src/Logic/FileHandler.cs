using System;
using System.IO;
using LorroTia.EvriVia.Utilities;

namespace LorroTia.EvriVia.Licensing.Client.Business.Logic
{
    ///<summary>
    /// The tasks of the file handler are concerned with the filesystem, i.e. loading and saving license and key files.
    ///</summary>
    internal static class FileHandler
    {
        /// <summary>
        /// Loads the key from the disk.
        /// </summary>
        /// <returns>File contents or null</returns>
        public static Guid? LoadKey()
        {
            Guid keyGuid;
            // The user profile copy wins. The application directory copy is read only when the
            // profile file is absent or does not parse as a Guid. If neither parses, the result is
            // null, not Guid.Empty.
            if (!Guid.TryParse(FileHelper.GetStringFromFile(Path.Combine(SettingHelper.Instance.Settings.UserProfileDirectory,
             SettingHelper.Instance.Settings.KeyFileName)), out keyGuid) && !Guid.TryParse(FileHelper.GetStringFromFile(Path.Combine(
             SettingHelper.Instance.Settings.ApplicationDirectory,
              SettingHelper.Instance.Settings.KeyFileName)), out keyGuid))
            {
                return null;
            }
            return keyGuid;
        }

        /// <summary>
        /// Saves the key to the disk.
        /// </summary>
        /// <param name="key">The key to save.</param>
        public static void SaveKey(string key)
        {
            // The string is not checked here. If it is not a Guid, LoadKey ignores the file and
            // falls back to the application directory.
            FileHelper.SaveStringInFile(key, Path.Combine(SettingHelper.Instance.Settings.UserProfileDirectory, SettingHelper.Instance.Settings.KeyFileName));
        }

        /// <summary>
        /// Loads the license from the disk.
        /// </summary>
        /// <returns>License as string.</returns>
        public static string LoadLicense()
        {
            var licensePath = Path.Combine(SettingHelper.Instance.Settings.UserProfileDirectory,
                SettingHelper.Instance.Settings.LicenseFileName);

            String license = FileHelper.GetStringFromFile(licensePath);

            // The fallback only happens when the profile file is missing or empty. A profile file
            // with bad content still hides the application directory copy.
            if (string.IsNullOrEmpty(license))
            {
                licensePath = Path.Combine(SettingHelper.Instance.Settings.ApplicationDirectory, SettingHelper.Instance.Settings.LicenseFileName);
                license = FileHelper.GetStringFromFile(licensePath);
            }

            // Returns null or empty when neither location has content, so callers must check for
            // that.
            return license;
        }

        /// <summary>
        /// Saves the license to disk.
        /// </summary>
        /// <param name="license">The license as string.</param>
        public static void SaveLicense(String license)
        {
            // Only the profile copy is written. Once it exists, LoadLicense never reads the
            // application directory copy.
            FileHelper.SaveStringInFile(license, Path.Combine(SettingHelper.Instance.Settings.UserProfileDirectory, SettingHelper.Instance.Settings.LicenseFileName));
        }
    }
}
