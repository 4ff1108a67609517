namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// List of all cantons, each with short name and name.
    /// </summary>
    public class CantonListResult : ResultBase<Enums.CantonStatusCode> 
    {
        /// <summary>
        /// Cantons with shortname and name
        /// </summary>
        public System.Collections.Generic.List<Canton> Cantons { get; set; }
    }
}
