/*
 * Input for comparing and projecting taxes over time: trustee fees, country of origin with the
 * entry year and an optional permit C year, each adult's wages, and a list of extraordinary future
 * events.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class ComparisonAndFutureDevelopmentDto
    {
        public decimal FeesTrustee { get; set; }
        // Entered since:
        public SubsequentOrdinaryTaxationCountryOfOriginType CountryOfOrigin { get; set; }
        public int YearOfEnteringSwitzerland { get; set; }
        public int? PermitCFromYear { get; set; }
        // Revenue available:
        public WagesDto WagesLeading { get; set; }
        public WagesDto WagesSecond { get; set; }
        // Extraordinary income:
        public List<FutureEventDto> FutureEvents { get; set; }
    }
}
