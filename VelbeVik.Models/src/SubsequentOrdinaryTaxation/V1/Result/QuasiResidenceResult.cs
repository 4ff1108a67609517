/*
 * Quasi-residence outcome: Swiss totals in CHF and foreign totals in EUR, each per adult and
 * combined, the foreign total also given in CHF, the ratio for each side, the rate used, and the
 * IsQuasiResident flag.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class QuasiResidenceResult
    {
        public decimal CurrencyRateEurToChf { get; set; }
        public decimal TotalSwitzerlandChfLeading { get; set; }
        public decimal TotalSwitzerlandChfSecond { get; set; }
        public decimal TotalSwitzerlandChf { get; set; }
        public decimal RatioSwitzerland { get; set; }
        public decimal TotalAbroadEurLeading { get; set; }
        public decimal TotalAbroadEurSecond { get; set; }
        public decimal TotalAbroadEur { get; set; }
        public decimal TotalAbroadChf { get; set; }
        public decimal RatioAbroad { get; set; }
        public bool IsQuasiResident { get; set; }
    }
}
