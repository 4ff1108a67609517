using System;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using Providence.Calculation.Logic.Helper;

namespace Providence.Calculation.Logic
{
    /// <summary>
    /// Helper class for common entities.
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// Gets the begin of benefit payment.
        /// </summary>
        /// <param name="initialDate">Occurred / event analysis date.</param>
        /// <param name="waitingPeriodInDays">Waiting period in days start with 1.1./1.7.[using nullable for compatiblity reasons].</param>
        /// <returns>Date of monthly payment (next month or next 30 day round)/returns> 
        public static DateTime GetBenefitStartDateAfterWaitingPeriod(DateTime initialDate, int? waitingPeriodInDays)
        {
            // A null waiting period counts as zero days. The days are split into whole months and
            // remaining days so that months are added as calendar months rather than a fixed
            // number of days.
            var benefitPaymentInitial = waitingPeriodInDays.GetValueOrDefault().FromDayToMonthsAndDays();
            var benefitPayment = initialDate.AddMonths(benefitPaymentInitial.Item1);

            benefitPayment = benefitPayment.AddDays(benefitPaymentInitial.Item2);
            // Drops any time of day, so the start date can be compared with other date-only
            // values.
            return benefitPayment.Date;
        }

        /// <summary>
        /// Get end date of each waiting period 
        /// </summary>
        /// <param name="initialDate"> initial</param>
        /// <param name="durationInDays">duration in days starting with 1.1. or 1.7.</param>
        /// <returns></returns>
        public static DateTime GetBenefitEndDate(DateTime initialDate, int durationInDays)
        {
            // The same split as for the start date, so an end date and a start date built from the
            // same number of days stay consistent.
            var durationAsDate = durationInDays.FromDayToMonthsAndDays();
            var waitingPeriodEndDate = initialDate.AddMonths(durationAsDate.Item1)
                .AddDays(durationAsDate.Item2);
            waitingPeriodEndDate = waitingPeriodEndDate.Date;
            // One day is taken off so that the period ends on the day before the next one would
            // start; the next period can then begin on the following day without an overlap.
            waitingPeriodEndDate = waitingPeriodEndDate.AddDays(-1);
            return waitingPeriodEndDate;
        }

        /// <summary>
        /// Gets the begin of benefit payment of an event, the waiting period applies to disability only.
        /// </summary>
        /// <param name="eventCategory">Category of the event.</param>
        /// <param name="eventDate">Occurred / event analysis date.</param>
        /// <param name="settings">Settings holding the waiting period.</param>
        /// <returns>Date of benefit payment.</returns>
        internal static DateTime GetEventBenefitStartDate(EventCategoryType eventCategory, DateTime eventDate, ProvidenceSettings settings)
        {
            // Only disability waits; every other category, including a combined one, starts
            // after zero days and so gets the event date itself.
            var waitingPeriodInDays = eventCategory == EventCategoryType.Disability ? settings.WaitingPeriodInDays : 0;
            return GetBenefitStartDateAfterWaitingPeriod(eventDate, waitingPeriodInDays);
        }
    }
}
