/*
 * A postal code held as an integer, paired with its city name.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class ZipCityDto
    {
        public int ZipCode { get; set; }
        public string City { get; set; }
    }
}
