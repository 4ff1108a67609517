/*
 * Comparison result: a list of per-domicile gain tax results under its own comparison status. Each
 * domicile also keeps its own error and status fields, inherited through
 * RealEstateGainTaxResultV1.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.RealEstateGain.V1.Result
{
    public class RealEstateGainTaxComparisonResultV1 : ResultBase<RealEstateGainTaxComparisonV1StatusCode>
    {
        public List<RealEstateGainTaxComparisonDomicileResultV1> Domiciles { get; set; }
    }
}
