namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Canton identified by its short name, which requests use as ShortnameCanton.
    /// </summary>
    public class Canton
    {
        /// <summary>
        /// Shortname of canton
        /// </summary>
        public string Shortname { get; set; }

        /// <summary>
        /// Name of canton
        /// </summary>
        public string Name { get; set; }
    }
}
