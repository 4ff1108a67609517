/*
 * Pairs protocol layout settings with city-addressed V2 tax parameters in one request.
 */
using TaxService.Core.Model.Common;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    public class IncomeAssetTaxCityProtocolParameterV2 : ProtocolBaseParameter<IncomeAssetTaxCityParametersV2>
    {
    }
}
