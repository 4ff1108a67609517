/*
 * Protocol request that wraps tax-at-source capital parameters.
 */
using TaxService.Core.Model.Common;

namespace TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1
{
    public class ProvidenceCapitalTaxAtSourceTaxCityProtocolParameter : ProtocolBaseParameter<ProvidenceCapitalTaxAtSourceParameters>
    {
    }
}
