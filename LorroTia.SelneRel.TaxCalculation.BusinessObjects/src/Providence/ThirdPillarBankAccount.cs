/*
 * One third-pillar bank account with its number, bank, description, existing flag and the benefits
 * expected from it.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class ThirdPillarBankAccount
    {
        #region constructor
        public ThirdPillarBankAccount()
        {
            // Benefits is created here and only readable from outside, so items are added rather
            // than the list being replaced.
            this.Benefits = new Collection<ThirdPillarBankBenefit>();
        }
        #endregion


        #region public properties

        public string AccountNumber { get; set; }

        public bool IsExisting { get; set; }

        public string Bank { get; set; }

        public string Description { get; set; }

        public Collection<ThirdPillarBankBenefit> Benefits { get; private set; }
        #endregion
    }
}
