namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Lookup filters. At least one of City, Zip or FsoNumber must be given.
    /// </summary>
    public class ZipCityLookupParameter
    {
        /// <summary>
        /// City, at least one is required of City, Zip or FSO-Number
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// ZIP, at least one is required of City, Zip or FSO-Number
        /// </summary>
        public int? Zip { get; set; }
        /// <summary>
        /// FSO-Number of the city, at least one is required of City, Zip or FSO-Number
        /// </summary>
        public int? FsoNumber { get; set; }
        
        /// <summary>
        /// Year to return result for
        /// </summary>
        public int? Year { get; set; }

        /// <summary>
        /// Limit return to n results
        /// </summary>
        public int? Limit { get; set; }
    }
}
