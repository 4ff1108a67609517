/*
 * The input of an analysis: start and end dates, the events to analyse and the family being
 * analysed.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Scenario
    {
        #region constructor
        public Scenario()
        {
            // Family is created here and cannot be replaced from outside, so callers fill the
            // existing instance.
            this.Family = new Family();
        }
        #endregion

        #region public properties

        public DateTime DateOfAnalysis { get; set; }

        public DateTime EndDateOfAnalysis { get; set; }

        public EventType EventsToAnalyse { get; set; }

        public Family Family { get;private set; }

        #endregion
    }
}
