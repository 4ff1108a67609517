/*
 * A place, given by zip code and city, that is valid from a given date.
 */
using System;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class TaxPlaceDto
    {
        public int Id { get; set; }
        public DateTime ValidFrom { get; set; }
        public ZipCityDto ZipCity { get; set; }
    }
}
