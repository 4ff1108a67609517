/*
 * Wraps the pension fund of a person's second pillar; the fund is created in the constructor and
 * cannot be replaced from outside.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class SecondPillar
    {
        #region constructor

        public SecondPillar()
        {
            this.PensionFund = new PensionFund();
        }
        #endregion

        #region public properties

        public PensionFund PensionFund { get; private set; }

        #endregion
    }
}
