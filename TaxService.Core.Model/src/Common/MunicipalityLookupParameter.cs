namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Municipality lookup. The base filters apply too, and the extra fields narrow the result
    /// further.
    /// </summary>
    public class MunicipalityLookupParameter : ZipCityLookupParameter
    {
        /// <summary>
        /// Municipality, only if we want a specific city
        /// </summary>
        public string Municipality { get; set; }
        /// <summary>
        /// Short name of canton, only if we want a specific cycanton
        /// </summary>
        public string ShortnameCanton { get; set; }
    }
}
