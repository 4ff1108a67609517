namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// One postcode and city pair with its FSO number. One municipality can appear under several
    /// postcodes.
    /// </summary>
    public class ZipCityResult
    {
        /// <summary>
        /// Name of municipality
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// ZIP of municipality
        /// </summary>
        public int Zip { get; set; }

        /// <summary>
        /// FSO-Number
        /// </summary>
        public int FsoNumber { get; set; }
    }
}
