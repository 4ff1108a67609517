using System.Globalization;
using System.Resources;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.Properties
{
    /// <summary>
    /// The texts of the licence dialogs (Resources.resx).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// This is created on first use without a lock. Two threads may each create one, and the
        /// last one assigned is kept.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// The base name must equal the embedded resource name. After a rename of the namespace or
        /// file, every lookup throws MissingManifestResourceException.
        /// </summary>
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("LorroTia.EvriVia.Licensing.Client.UserInterface.Properties.Resources", typeof(Resources).Assembly));

        /// <summary>
        /// Null means the current UI culture at the time of each lookup.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// nameof keeps each property and its resource key identical. A key missing from the resx
        /// gives null.
        /// </summary>
        internal static string LicenseMessageBoxDefaultTitle => ResourceManager.GetString(nameof(LicenseMessageBoxDefaultTitle), Culture);

        internal static string PickerScenarioNoKey => ResourceManager.GetString(nameof(PickerScenarioNoKey), Culture);

        internal static string PickerScenarioNoValidLicense => ResourceManager.GetString(nameof(PickerScenarioNoValidLicense), Culture);

        internal static string PickerScenarioChangeKey => ResourceManager.GetString(nameof(PickerScenarioChangeKey), Culture);

        internal static string LicenseStateValid => ResourceManager.GetString(nameof(LicenseStateValid), Culture);

        internal static string LicenseStateNotValid => ResourceManager.GetString(nameof(LicenseStateNotValid), Culture);

        internal static string UpdateStateNoConnection => ResourceManager.GetString(nameof(UpdateStateNoConnection), Culture);

        internal static string LicenseNotAccepted => ResourceManager.GetString(nameof(LicenseNotAccepted), Culture);
    }
}
