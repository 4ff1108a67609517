/*
 * Adds a canton short name and municipality name to the transfer tax base inputs. Under data
 * annotation validation, both are Required and empty strings are rejected.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.RealEstateTransfer.Parameter
{
    public class RealEstateTransferTaxMunicipalityParameters : RealEstateTransferTaxBaseParameters
    {
        [Required(AllowEmptyStrings = false)]
        public string ShortnameCanton { get; set; }

        [Required(AllowEmptyStrings = false)]
        public string NameMunicipality { get; set; }
    }
}
