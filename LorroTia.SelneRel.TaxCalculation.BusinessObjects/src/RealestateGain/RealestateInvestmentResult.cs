/*
 * A serializable result for one indexed investment, identified by InvestmentId.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateInvestmentResult
    {
        /// <summary>
        /// Marked as the primary key rather than given a named export value.
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int InvestmentId { get; set; }
        [ExportableValue("amountIndexed")]
        public decimal AmountIndexed { get; set; }
        [ExportableValue("investmentIndex")]
        public decimal InvestmentIndex { get; set; }
    }
}
