/*
 * Holds the calculated figures for one person group, carrying its GroupId. It gives the total, the
 * taxes and the amount without taxes, both for the whole group and per person.
 */
namespace VelbeVik.Interface
{
    public class PersonGroupResults
    {
        public PersonGroupResults() { }

        /// <summary>
        /// Takes the per-person values as arguments instead of dividing the totals. They agree with
        /// the totals only if the caller derives them that way; for example, a total of 3000 for 3
        /// persons would be passed as 1000.
        /// </summary>
        public PersonGroupResults(int groupId, decimal totalAmount, decimal totalTaxes, decimal totalAmountWithoutTaxes, decimal totalAmountPerPerson, decimal taxesPerPerson, decimal totalAmountWithoutTaxesPerPerson) : this()
        {
            GroupId = groupId;
            TotalAmount = totalAmount;
            TotalTaxes = totalTaxes;
            TotalAmountWithoutTaxes = totalAmountWithoutTaxes;
            TotalAmountPerPerson = totalAmountPerPerson;
            TaxesPerPerson = taxesPerPerson;
            TotalAmountWithoutTaxesPerPerson = totalAmountWithoutTaxesPerPerson;
        }
        public int GroupId { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal TotalTaxes { get; set; }

        public decimal TotalAmountWithoutTaxes { get; set; }
        public decimal TotalAmountPerPerson { get; set; }

        public decimal TaxesPerPerson { get; set; }

        public decimal TotalAmountWithoutTaxesPerPerson { get; set; }
    }
}
