/*
 * Adds a city and zip to the transfer tax base inputs; both carry Required with empty strings
 * disallowed.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.RealEstateTransfer.Parameter
{
    public class RealEstateTransferTaxCityParameters : RealEstateTransferTaxBaseParameters
	{
        [Required(AllowEmptyStrings = false)]
        public string City { get; set; }

        [Required(AllowEmptyStrings = false)]
        public int Zip { get; set; }
    }
}
