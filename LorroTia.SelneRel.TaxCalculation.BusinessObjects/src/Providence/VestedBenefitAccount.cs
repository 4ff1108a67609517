/*
 * A vested benefit account described by text and its list of withdrawals, created empty in the
 * constructor and not replaceable from outside.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class VestedBenefitAccount
    {
        #region constructor
        public VestedBenefitAccount()
        {
            this.Benefits = new Collection<VestedBenefitAccountBenefit>();
        }
        #endregion

        #region public properties

        public string Description { get; set; }

        public Collection<VestedBenefitAccountBenefit> Benefits { get; private set; }
        #endregion
    }
}
