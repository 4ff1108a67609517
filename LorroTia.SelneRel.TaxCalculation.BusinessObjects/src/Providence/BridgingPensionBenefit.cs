/*
 * One bridging pension benefit: an amount and an event type, running from a start date to an
 * optional end date.
 */
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class BridgingPensionBenefit
    {
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Null when no end date is set.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public EventType EventType { get; set; }
        public decimal Amount { get; set; }
    }
}
