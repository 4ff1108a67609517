/*
 * A needed amount over a date range, holding both Amount and a separate BaseAmount for the same
 * period.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    public class YearlyNeed
    {
        #region public properties

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal Amount { get; set; }

        public decimal BaseAmount { get; set; }

        #endregion
    }
}
