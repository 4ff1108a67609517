/*
 * Quasi-residence input: an optional EUR-to-CHF rate and, for each adult, one breakdown of income
 * in Switzerland in CHF and one of income abroad in EUR.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class QuasiResidenceDto
    {
        public decimal? CurrencyRateEurToChf { get; set; }
        public QuasiResidenceIncomesDto IncomesSwitzerlandChfLeading { get; set; }
        public QuasiResidenceIncomesDto IncomesAbroadEurLeading { get; set; }
        public QuasiResidenceIncomesDto IncomesSwitzerlandChfSecond { get; set; }
        public QuasiResidenceIncomesDto IncomesAbroadEurSecond { get; set; }
    }
}
