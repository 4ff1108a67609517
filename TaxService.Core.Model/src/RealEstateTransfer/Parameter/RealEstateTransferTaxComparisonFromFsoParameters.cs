/*
 * Transfer tax inputs for comparing several Fso values, with an optional reference Fso.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.RealEstateTransfer.Parameter
{
    public class RealEstateTransferTaxComparisonFromFsoParameters : RealEstateTransferTaxBaseParameters
    {
		public List<int> DomicilesFso { get; set; }
		public int? ReferenceDomicileFso { get; set; }
    }
}
