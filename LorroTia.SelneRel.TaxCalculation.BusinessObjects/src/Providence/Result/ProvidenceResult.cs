/*
 * Top-level result with one PersonResult per partner; no instance is created here, so either stays
 * null until assigned.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    [Serializable]
    public class ProvidenceResult
    {
        #region public properties

        public PersonResult PersonLeading{ get; set; }

        public PersonResult PersonSecond{ get; set; }

        #endregion
    }
}
