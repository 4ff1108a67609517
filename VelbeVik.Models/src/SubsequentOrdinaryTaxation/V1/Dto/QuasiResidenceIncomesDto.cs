/*
 * Seven income categories for one person in one currency. The same shape serves both the Swiss CHF
 * figures and the foreign EUR figures.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class QuasiResidenceIncomesDto
    {
        public decimal GainfulEmployment { get; set; }
        public decimal SelfEmployment { get; set; }
        public decimal AssetIncome { get; set; }
        public decimal Pensions { get; set; }
        public decimal RealEstateIncome { get; set; }
        public decimal ImputedRentalValue { get; set; }
        public decimal OtherIncomes { get; set; }
    }
}
