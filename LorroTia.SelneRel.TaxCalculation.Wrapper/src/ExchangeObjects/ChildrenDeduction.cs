using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Children deductions: the total and the part of each child.
    /// </summary>
    public class ChildrenDeduction
    {
        public decimal Total { get; set; }

        public List<DeductionChild> DeductionChildList { get; set; }
    }
}
