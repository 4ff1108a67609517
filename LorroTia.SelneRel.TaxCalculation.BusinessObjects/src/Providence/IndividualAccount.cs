/*
 * One year of a person's individual account: the amount recorded and any additional credits for
 * that Year.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class IndividualAccount
    {
        #region public properties

        public int Year { get; set; }

        public decimal Amount { get; set; }

        public decimal AdditionalCredits { get; set; }

        #endregion
    }
}
