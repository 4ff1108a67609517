/*
 * Splits one pension amount into four parts, illness or accident, each mandatory or supplementary;
 * their sum is not stored.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class PensionFundPolicyPension
    {
        #region public properties

        public decimal IllnessMandatory { get; set; }

        public decimal AccidentMandatory { get; set; }

        public decimal IllnessSupplementary { get; set; }

        public decimal AccidentSupplementary { get; set; }
        #endregion
    }
}
