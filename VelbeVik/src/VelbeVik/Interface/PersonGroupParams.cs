/*
 * Describes one group of persons within a performance: group id, head count, total amount, whether
 * that amount is after taxes, optional expenses, and whether the group pays the taxes. The
 * constructor copies all six values unchanged.
 */
namespace VelbeVik.Interface
{
    public class PersonGroupParams
    {
        public PersonGroupParams(
            int groupId,
            int numberOfPersons,
            decimal totalAmount,
            bool afterTaxes,
            decimal? expenses,
            bool taxesPaidByGroup)
        {
            GroupId = groupId;
            // Zero or negative counts are not rejected here.
            NumberOfPersons = numberOfPersons;
            TotalAmount = totalAmount;
            AfterTaxes = afterTaxes;
            Expenses = expenses;
            TaxesPaidByGroup = taxesPaidByGroup;
        }
        public int GroupId { get; set; }
        /// <summary>
        /// Кол-во работников
        /// </summary>
        public int NumberOfPersons { get; set; }
        public decimal TotalAmount { get; set; }
        public bool AfterTaxes { get; set; }
        public decimal? Expenses { get; set; }
        public bool TaxesPaidByGroup { get; set; }
    }
}
