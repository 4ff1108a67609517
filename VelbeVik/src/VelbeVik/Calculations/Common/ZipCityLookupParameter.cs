/*
 * Carries the search criteria for a zip and city lookup: city, zip and FsoNumber, plus an optional
 * year and result limit.
 */
namespace VelbeVik.Calculations.Common {
    public class ZipCityLookupParameter {
        public string City { get; set; }
        public int? Zip { get; set; }
        public int? FsoNumber { get; set; }
        /// <summary>
        /// Optional
        /// </summary>
        public int? Year { get; set; }
        /// <summary>
        /// Optional
        /// </summary>
        public int? Limit { get; set; }

    }
}
