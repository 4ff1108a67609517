/*
 * One retirement benefit amount given for several cases: first and final desired retirement,
 * regular retirement, and regular retirement after disability from illness or from accident.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;


#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    public class PensionFundPolicyRetirementBenefit
    {
        #region public properties

        public decimal FirstDesiredRetirement { get; set; }

        public decimal FinalDesiredRetirement { get; set; }

        public decimal RegularRetirement { get; set; }

        public decimal RegularRetirementAfterDisabilityIllness { get; set; }

        public decimal RegularRetirementAfterDisabilityAccident { get; set; }

        #endregion
    }
}
