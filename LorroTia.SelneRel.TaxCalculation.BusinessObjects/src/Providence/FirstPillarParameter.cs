/*
 * Holds the inputs for one person's first-pillar calculation: the calculation method, incomes
 * before, during and until retirement, additional credits, entry year, missing contribution years,
 * retirement ages and the yearly individual account entries.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class FirstPillarParameter
    {
        #region constructor

        public FirstPillarParameter()
        {
            IndividualAccounts = new Collection<IndividualAccount>();
        }

        #endregion

        #region public properties

        public ProvisionOasiCalculationMethodType OasiCalculation { get; set; }

        public decimal IncomeBeforeMarriage { get; set; }

        public decimal IncomeDuringMarriage { get; set; }

        public decimal IncomeUntilRetirement { get; set; }

        public decimal AdditionalCreditItems { get; set; }

        public int OasiEntryYear { get; set; }

        /// <summary>
        /// Missing contribution years split at 1979 as named; plain ints default to 0, meaning none
        /// missing.
        /// </summary>
        public int MissingBefore1979 { get; set; }

        public int MissingSince1979 { get; set; }

        public int AgeOfRetirementOasi { get; set; }

        /// <summary>
        /// Desired retirement age and month; null means the regular OASI retirement age.
        /// </summary>
        public int? DesiredAgeOfRetirement { get; set; }

        public int? DesiredMonthOfRetirement { get; set; }

        /// <summary>
        /// Created in the constructor and only readable from outside, so account entries are added
        /// to this list rather than the list being swapped.
        /// </summary>
        public Collection<IndividualAccount> IndividualAccounts { get; private set; }

        #endregion
    }
}
