using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.CoefficientTax
{
    /// <summary>
    /// Tax coefficient of the parish of one denomination.
    /// </summary>
    public class CoefficientParish
    {
        public string ParishName { get; set; }

        public DenominationType Denomination { get; set; }

        public string Coefficient { get; set; }
    }
}
