/*
 * Describes a wage continuation of an employment: waiting period and benefit duration, base wage
 * and insured part, triggering events, description and whether it counts in the analysis.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    using LorroTia.SelneRel.BusinessObjects;

    using System;

    [Serializable]
    public class WageContinuation
    {
        #region public properties
        public bool IsDaiyAllowance { get; set; }

        public int WaitingPeriod { get; set; }

        public int BenefitDuration { get; set; }

        public decimal BaseWage { get; set; }

        public decimal InsuredPart { get; set; }

        public bool IncludeInAnalysis { get; set; }

        public EventType Events { get; set; }

        public string Description { get; set; }
        #endregion
    }
}
