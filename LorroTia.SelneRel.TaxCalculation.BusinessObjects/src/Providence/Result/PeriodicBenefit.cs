/*
 * One period of a benefit's payment schedule: periodicity, due date, period bounds and number, and
 * the amounts due as pension or capital for retirement, accident and illness.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects.Provision;

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    public class PeriodicBenefit
    {
        #region public properties

        public PeriodicityType Periodicity { get; set; }

        public DateTime DueDate { get; set; }

        public DateTime PeriodStart { get; set; }

        public DateTime PeriodEnd { get; set; }

        /// <summary>
        /// Set by the producer; nothing here ties this number to PeriodStart or PeriodEnd.
        /// </summary>
        public int Period { get; set; }

        public decimal AmountPensionRetirement { get; set; }

        public decimal AmountPensionAccident { get; set; }

        public decimal AmountPensionIllness { get; set; }

        public decimal AmountCapitalRetirement { get; set; }

        public decimal AmountCapitalIllness { get; set; }

        public decimal AmountCapitalAccident { get; set; }

        #endregion
    }
}
