/*
 * The result of the calculation: the deductions and reliefs, the profit before them, the taxable
 * canton and federal profit, and the taxable capital. The approximation output is kept as a nested
 * object.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.TaxReformOasiFinancing
{
    public class TaxReformOasiFinancingCalculationResult
    {
        public decimal TotalDeductions { get; set; }
        public decimal ReliefProfitPatentbox { get; set; }
        public decimal SpecialEntryTax { get; set; }
        public decimal ResearchDevelopmentAdditionalDeduction { get; set; }
        public decimal OrdinaryProfitBefore { get; set; }
        public decimal DeductionTotalLimited { get; set; }
        public decimal TaxableProfitCanton { get; set; }
        public decimal TaxableProfitFederation { get; set; }
        public decimal TaxableCapital { get; set; }
        /// <summary>
        /// Not initialized, so it stays null until a caller sets it.
        /// </summary>
        public TaxReformOasiFinancingApproxResult TaxReformOasiFinancingApproxResult { get; set; }
    }
}
