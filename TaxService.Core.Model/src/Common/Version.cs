namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Service version, with calculation logic and tax data versioned separately.
    /// </summary>
    public class Version
    {
        /// <summary>
        /// Logic version of the service, e.g. usage and result description (SemVer)
        /// </summary>
        public string Logic { get; set; }

        /// <summary>
        /// Database version with valid tax parameters
        /// </summary>
        public string Data { get; set; }
    }
}
