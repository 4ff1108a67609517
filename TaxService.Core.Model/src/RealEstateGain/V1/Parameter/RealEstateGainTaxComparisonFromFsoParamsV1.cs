/*
 * Gain tax inputs for comparing several Fso values, with one optional Fso as reference.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxComparisonFromFsoParamsV1 : RealEstateGainTaxBaseParamsV1
    {
        public List<int> DomicilesFso { get; set; }
        public int? ReferenceDomicileFso { get; set; }
    }
}
