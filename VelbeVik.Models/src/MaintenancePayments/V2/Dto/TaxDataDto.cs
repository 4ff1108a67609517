using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// One adult's place of taxation, denomination and tax items.
    /// </summary>
    public class TaxDataDto
    {
        public int ZipCode { get; set; }
        public string City { get; set; }
        public EnmDenomination Denomination { get; set; }

        public List<IncomeItemDto> Incomes { get; set; }
        public List<DeductionItemDto> Deductions { get; set; }
        public List<AssetItemDto> Assets { get; set; }
        public List<DebtItemDto> Debts { get; set; }
    }
}
