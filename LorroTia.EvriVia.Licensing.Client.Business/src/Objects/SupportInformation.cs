using System;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;

namespace LorroTia.EvriVia.Licensing.Client.Business.Objects
{
    /// <summary>
    /// Extends SettingsContainer, so support output carries the configured paths, file names and
    /// intervals alongside the licence state and the last exception.
    /// </summary>
    public class SupportInformation : SettingsContainer
    {
        /// <summary>
        /// Complet license file as string
        /// </summary>
        public string LicenseString { get; set; }

        /// <summary>
        /// Current license mode, distinguishes between test and live
        /// </summary>
        public LicenseMode LicenseMode { get; set; }

        /// <summary>
        /// The service uri
        /// </summary>
        public string ServiceUri { get; set; }

        /// <summary>
        /// The current path from which the license is loaded
        /// </summary>
        public string CurrentLicensePath { get; set; }

        /// <summary>
        /// Last exception occured
        /// </summary>
        public Exception LastException { get; set; }

        public bool IsFive { get; set; }
    }
}
