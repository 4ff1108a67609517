/*
 * Shared V1 real estate tax inputs: year, fraction, taxable entity, start and end values, and
 * usage. Subclasses add location.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstate.V1
{
    public class RealEstateTaxBaseParamsV1
    {
        public int Year { get; set; }
        /// <summary>
        /// Starts as an empty string, not null, when never assigned.
        /// </summary>
        public string Fraction { get; set; } = string.Empty;
        public TaxableEntityType TaxableEntity { get; set; }
        public decimal TaxableValueBeginOfYear { get; set; }
        public decimal TaxableValueEndOfYear { get; set; }
        public RealEstateUsageType RealEstateUsage { get; set; }
    }
}
