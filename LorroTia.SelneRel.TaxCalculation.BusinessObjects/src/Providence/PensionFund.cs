/*
 * Gathers the vested benefit accounts, vested benefit policies and bridging pensions of a person's
 * second pillar.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class PensionFund
    {
        #region constructor
        public PensionFund()
        {
            // All three lists are created here and have private setters, so none is null after
            // construction and callers add items instead of replacing a list.
            VestedBenefitAccounts = new Collection<VestedBenefitAccount>();
            VestedBenefitPolicies = new Collection<VestedBenefitPolicy>();
            BridgingPensions = new Collection<BridgingPension>();
        }

        #endregion

        #region public properties
        public Collection<VestedBenefitAccount> VestedBenefitAccounts { get; private set; }

        public Collection<VestedBenefitPolicy> VestedBenefitPolicies { get; private set; }

        public Collection<BridgingPension> BridgingPensions { get; private set; }

        #endregion
    }
}
