/*
 * A person's work places, each with its own date, and their denomination.
 */
using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class PersonDto
    {
        public List<TaxPlaceDto> WorkPlaces { get; set; }
        public EnmDenomination Denomination { get; set; }
    }
}
