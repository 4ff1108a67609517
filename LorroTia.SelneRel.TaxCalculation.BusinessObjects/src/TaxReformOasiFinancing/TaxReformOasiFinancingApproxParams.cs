/*
 * The inputs to the approximation: federal and canton profit, the limited deduction and its
 * calculated value, the limitation rate, the canton deduction, hidden reserves, entry taxes,
 * taxable profits and capital, and capital before taxes.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.TaxReformOasiFinancing
{
    public class TaxReformOasiFinancingApproxParams
    {
        public decimal ProfitFederal { get; set; }
        public decimal ProfitCanton { get; set; }
        public decimal DeductionLimitedStaf { get; set; }
        public decimal CalcDeductionLimitedStaf { get; set; }
        /// <summary>
        /// A plain decimal with no range check. A caller must use the same scale that the
        /// calculation expects.
        /// </summary>
        public decimal LimitationDeductionRate { get; set; }
        public decimal DeductionCanton { get; set; }
        public decimal HiddenReserves { get; set; }
        public decimal EntryTaxesAndOffsetEntry { get; set; }
        public decimal TaxableProfitCanton { get; set; }
        public decimal TaxableProfitFederal { get; set; }
        public decimal TaxableCapital { get; set; }
        public decimal CapitalBeforeTaxes { get; set; }
    }
}
