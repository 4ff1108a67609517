namespace LorroTia.EvriVia.Licensing.Client.Business.Objects
{
    /// <summary>
    /// Holds the file settings read by FileHandler. The same file names are looked up first in
    /// UserProfileDirectory and then in ApplicationDirectory. Saving only ever writes to
    /// UserProfileDirectory.
    /// </summary>
    public class SettingsContainer
    {
        /// <summary>
        /// The user profile directory which contains license and key file
        /// </summary>
        public string UserProfileDirectory{ get; set; }

        /// <summary>
        /// The application directory which may contains license and key file
        /// </summary>
        public string ApplicationDirectory { get; set; }

        /// <summary>
        /// License file name
        /// </summary>
        public string LicenseFileName { get; set; }

        /// <summary>
        /// Key file name
        /// </summary>
        public string KeyFileName { get; set; }

        /// <summary>
        /// License check interval in seconds
        /// </summary>
        public int LicenseCheckInterval { get; set; }

        /// <summary>
        /// License retry check interval in seconds, used if server connection is not possible
        /// </summary>
        public int LicenseCheckRetryInterval { get; set; }

        /// <summary>
        /// License retry count, used if server connection is not possible
        /// </summary>
        public int LicenseCheckRetryCount { get; set; }

        public string ProfileId { get; set; }
    }
}
