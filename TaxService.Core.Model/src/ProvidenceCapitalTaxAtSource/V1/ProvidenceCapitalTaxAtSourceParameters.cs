/*
 * Standalone tax-at-source capital request that does not derive from ProvidenceCapitalParameters.
 * It is located only by canton short name and holds the year, federal and cantonal capital,
 * Partnership, and an optional children count and Ratedef values.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1
{
    public class ProvidenceCapitalTaxAtSourceParameters
    {
        /// <summary>
        /// The short name must be non-empty and not only whitespace.
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string ShortnameCanton { get; set; }

        [Required(AllowEmptyStrings = false)]
        public int Year { get; set; }

        [Required(AllowEmptyStrings = false)]
        public decimal CapitalFederation { get; set; }

        [Required(AllowEmptyStrings = false)]
        public decimal CapitalCanton { get; set; }

        public decimal? RatedefFederation { get; set; }

        public decimal? RatedefCanton { get; set; }

        public int? NumChildren { get; set; }

        [Required(AllowEmptyStrings = false)]
        public Partnership Partnership { get; set; }
    }
}
