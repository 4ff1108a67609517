/*
 * One month's tax-at-source entry: the month number, the tariff, and optional gross wages and
 * taxes.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class TaxAtSourceMonthDto
    {
        public int Month { get; set; }
        public string Tariff { get; set; }
        public decimal? GrossWages { get; set; }
        public decimal? Taxes { get; set; }
    }
}
