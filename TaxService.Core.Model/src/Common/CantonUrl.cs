namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// A canton paired with its portal address.
    /// </summary>
    public class CantonUrl
    {
        /// <summary>
        /// Name of canton
        /// </summary>
        public string Canton { get; set; }

        /// <summary>
        /// Url of the canton's self-service portal
        /// </summary>
        public string Url { get; set; }
    }
}
