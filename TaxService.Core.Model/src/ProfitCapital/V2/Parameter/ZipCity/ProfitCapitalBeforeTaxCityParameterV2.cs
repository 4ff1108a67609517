/*
 * Before-tax profit and capital request that adds the City and Zip needed by IZipCity to the
 * before-tax base parameters.
 */
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.ZipCity
{
    public class ProfitCapitalBeforeTaxCityParameterV2 : ProfitCapitalTaxBeforeBaseParameterV2, IZipCity
    {
        public string City { get; set; }
        public int Zip { get; set; }
    }
}
