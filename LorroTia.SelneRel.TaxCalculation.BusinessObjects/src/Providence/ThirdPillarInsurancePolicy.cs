/*
 * One third-pillar insurance policy with its number, insurer, existing flag, description and
 * benefits.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class ThirdPillarInsurancePolicy
    {
        #region constructor
        public ThirdPillarInsurancePolicy()
        {
            // Benefits is created here with a private setter, so it is never null after
            // construction and callers add to it.
            this.Benefits = new Collection<ThirdPillarInsuranceBenefit>();
        }
        #endregion

        #region public properties

        public string PolicyNumber { get; set; }

        public bool IsExisting { get; set; }

        public string InsuranceCompany { get; set; }

        public string Description { get; set; }

        public Collection<ThirdPillarInsuranceBenefit> Benefits { get; private set; }

        #endregion
    }
}
