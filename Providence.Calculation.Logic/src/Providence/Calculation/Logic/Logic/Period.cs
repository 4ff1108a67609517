/*
 * Adds to PeriodBase the period's number and its unclipped analysis bounds, which
 * PeriodicityEnumarator fills in.
 */
using System;

namespace Providence.Calculation.Logic.Logic
{
    public class Period : PeriodBase
    {
        #region Properties

        public int PeriodNumberAccordingToDateOfAnalysis { get; set; }
        public DateTime PeriodDateOfAnalysisStart { get; set; }
        public DateTime PeriodDateOfAnalysisEnd { get; set; }

        #endregion
    }
}
