/*
 * A vested benefit policy with an analysis flag, a description and its benefits.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class VestedBenefitPolicy
    {
        #region constructor
        public VestedBenefitPolicy()
        {
            // The benefit list is created here and only readable from outside, so it is never null
            // after construction.
            this.VestedBenefitPolicyBenefits = new Collection<VestedBenefitPolicyBenefit>();
        }
        #endregion

        #region public properties

        public bool IncludeInAnalysis { get; set; }

        public string Description { get; set; }

        public Collection<VestedBenefitPolicyBenefit> VestedBenefitPolicyBenefits { get; private set; }
        #endregion
    }
}
