/*
 * One adult's tax-at-source data: the tariff, a thirteenth-wage flag, monthly gross wages and a
 * list of per-month entries.
 */
using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class TaxAtSourcePersonDto
    {
        public string Tariff { get; set; }
        public bool HasThirteenthMonthsWages { get; set; }
        public decimal GrossWagesMonthly { get; set; }
        public List<TaxAtSourceMonthDto> TaxAtSourceMonths { get; set; }
    }
}
