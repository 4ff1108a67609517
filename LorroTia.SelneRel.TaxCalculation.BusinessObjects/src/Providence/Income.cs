/*
 * One income of an employment as a yearly net amount over an optional date range, where a null
 * date means that bound is not set.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    public class Income
    {
        #region public properties
        
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public decimal YearlyNetIncome { get; set; }

        #endregion
    }
}
