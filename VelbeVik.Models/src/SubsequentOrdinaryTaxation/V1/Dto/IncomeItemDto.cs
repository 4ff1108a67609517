/*
 * One income entry for ordinary-tax input, carrying an Id, an income type and its amount.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class IncomeItemDto
    {
        public int Id { get; set; }
        public SubsequentOrdinaryTaxationIncomeType IncomeType { get; set; }
        public decimal Amount { get; set; }
    }
}
