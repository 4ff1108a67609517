/*
 * Shared transfer tax inputs: year, optional sale amount, and optional flags for reduced tax and
 * self-inhabited use. Subclasses add the location.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.RealEstateTransfer.Parameter
{
    public class RealEstateTransferTaxBaseParameters
    {
        [Required(AllowEmptyStrings = false)]
        public int Year { get; set; }
        public decimal? SaleAmount { get; set; }
        public bool? IsTaxReduced { get; set; }
        public bool? IsSelfInhabited { get; set; }
    }
}
