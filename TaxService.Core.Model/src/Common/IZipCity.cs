namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Place given by postcode and city, plus the year to resolve it for.
    /// </summary>
    public interface IZipCity
    {
        /// <summary>
        /// Name of municipality
        /// </summary>
        string City { get; set; }
        /// <summary>
        /// ZIP of municipality
        /// </summary>
        int Zip { get; set; }

        /// <summary>
        /// Year to return result for
        /// </summary>
        int Year { get; set; }
    }
}
