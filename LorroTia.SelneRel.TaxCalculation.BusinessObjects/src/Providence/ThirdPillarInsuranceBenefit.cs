/*
 * One benefit of a third-pillar insurance policy: amount, capital or pension, benefit type,
 * events, dates and an optional index rate.
 */
#region Using Directives

using System;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class ThirdPillarInsuranceBenefit
    {
        #region public properties

        public string Description { get; set; }

        public bool IncludeInAnalysis { get; set; }

        public EventType Events { get; set; }
        
        public bool IsCapital { get; set; }
        
        public decimal Amount { get; set; }

        public BenefitType BenefitType { get; set; }

        /// <summary>
        /// Nullable, unlike Benefit.IndexRate, so null marks a rate that was not given.
        /// </summary>
        public decimal? IndexRate { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        #endregion
    }
}
