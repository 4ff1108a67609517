/*
 * Holds one age row of pension conversion rates, with a separate rate for men and for women.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common.PensionConversionRates
{
    public class PensionConversionItem
    {
        public int Age { get; set; }

        public decimal RateMale { get; set; }

        public decimal RateFemale { get; set; }
    }
}
