/*
 * The result for one event category: its benefits, funding gap, totals, yearly needs and the date
 * benefits start.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result 
{
    [Serializable]
    public class Event
    {
        #region public properties

        public EventCategoryType EventCategoryType { get; set; }

        /// <summary>
        /// None of these collections is created here, so each is null until the producer assigns
        /// one.
        /// </summary>
        public Collection<Benefit> Benefits { get; set; }

        public FundingGap FundingGap { get; set; }

        public Collection<Total> Totals { get; set; }

        public Collection<YearlyNeed> Need { get; set; }

        public DateTime BenefitStartDate { get; set; }

        #endregion
    }
}
