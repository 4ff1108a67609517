/*
 * Holds one optional salary amount for accident insurance; null means not set.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    public class AccidentInsurance
    {
        public decimal? AccidentInsuredSalary { get; set; }
    }
}
