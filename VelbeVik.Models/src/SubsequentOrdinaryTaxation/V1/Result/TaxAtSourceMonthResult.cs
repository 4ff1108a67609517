/*
 * One month's tax-at-source result; unlike in its input, gross wages and taxes are not nullable.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class TaxAtSourceMonthResult
    {
        public int Month { get; set; }
        public string Tariff { get; set; }
        public decimal GrossWages { get; set; }
        public decimal Taxes { get; set; }
    }
}
