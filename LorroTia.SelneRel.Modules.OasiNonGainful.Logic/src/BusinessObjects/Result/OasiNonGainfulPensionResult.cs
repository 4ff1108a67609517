/*
 * Ties one pension's total to the period it was assigned to; PensionCalculation creates these and
 * later filters them by period.
 */
using System;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class OasiNonGainfulPensionResult
    {
        public int PensionId { get; set; }
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public decimal Total { get; set; }
    }
}
