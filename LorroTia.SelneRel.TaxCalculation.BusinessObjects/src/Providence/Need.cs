/*
 * A required amount for one Year, listed by Providence separately for each event.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Need
    {
        #region public properties

        public int Year { get; set; }

        public decimal Amount { get; set; }

        #endregion
    }
}
