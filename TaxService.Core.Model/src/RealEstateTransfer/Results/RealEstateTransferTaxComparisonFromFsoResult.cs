/*
 * Transfer tax comparison outcome: a list of per-domicile results under its own comparison status
 * and error fields.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstateTransfer.Results
{
    public class RealEstateTransferTaxComparisonFromFsoResult : ResultBase<RealEstateTransferTaxComparisonStatusCode>
	{
        public List<RealEstateTransferTaxComparisonDomicileResult> Domiciles { get; set; }
    }
}
