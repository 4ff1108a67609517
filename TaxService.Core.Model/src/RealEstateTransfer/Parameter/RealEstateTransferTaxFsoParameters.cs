/*
 * Transfer tax base inputs plus a single integer Fso.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.RealEstateTransfer.Parameter
{
    public class RealEstateTransferTaxFsoParameters : RealEstateTransferTaxBaseParameters
    {
        public int Fso { get; set; }
    }
}
