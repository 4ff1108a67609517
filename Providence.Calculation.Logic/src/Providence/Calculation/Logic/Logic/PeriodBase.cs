/*
 * Holds one period's start and end, which PeriodicityEnumarator clips to the benefit and analysis
 * limits.
 */
using System;

namespace Providence.Calculation.Logic.Logic
{
    public class PeriodBase
    {
        #region Properties

        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }

        #endregion
    }
}
