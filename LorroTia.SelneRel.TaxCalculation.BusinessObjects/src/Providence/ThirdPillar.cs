/*
 * Holds a person's third-pillar insurance policies and bank accounts.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class ThirdPillar
    {
        #region constructor
        public ThirdPillar()
        {
            // Both lists are created here with private setters, so they are never null after
            // construction and only their contents change.
            Policies = new Collection<ThirdPillarInsurancePolicy>();
            BankAccounts = new Collection<ThirdPillarBankAccount>();
        }
        #endregion


        #region public properties

        public Collection<ThirdPillarInsurancePolicy> Policies { get; private set; }

        public Collection<ThirdPillarBankAccount> BankAccounts { get; private set; }
        
        #endregion
    }
}
