/*
 * After-tax result for a domicile given by Fso. It has the fields of the city variant plus Fso:
 * day counts, coefficient texts, the total, an imputation flag, and the capital and profit
 * breakdowns.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalTaxFsoResultV2 : ResultBase<ProfitCapitalTaxStatusCode>
    {
        public string ShortnameCanton { get; set; }
        public string Municipality { get; set; }
        public int Fso { get; set; }
        public int NumberOfDaysInTaxPeriod { get; set; }
        public int NumberOfDaysInTaxYear { get; set; }
        public string CantonCoefficientText { get; set; }
        public string MunicipalityCoefficientText { get; set; }
        public string ParishCoefficientText { get; set; }
        public decimal TotalTaxes { get; set; }
        public bool HasImputationCapitalTax { get; set; }
        public CapitalTaxesResultV2 CapitalTaxesResult { get; set; }
        public ProfitTaxesResultV2 ProfitTaxesResult { get; set; }
    }
}
