using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Common
{
    /// <summary>
    /// Financial helpers of the calculators.
    /// </summary>
    public static class FinancialCalculator
    {
        /// <summary>
        /// Part (0 to 1) of the period from periodStart to periodEnd during which an object was
        /// possessed; a missing possession start or end means possessed since the period start or
        /// until its end. Days are counted the canton's way.
        /// </summary>
        public static decimal GetPossessionDurationFactor(int taxYear, CantonType canton, DateTime periodStart, DateTime periodEnd, DateTime? possessionStart, DateTime? possessionEnd)
        {
            DateTime start = possessionStart.HasValue && possessionStart.Value > periodStart ? possessionStart.Value : periodStart;
            DateTime end = possessionEnd.HasValue && possessionEnd.Value < periodEnd ? possessionEnd.Value : periodEnd;
            if (end < start)
            {
                return decimal.Zero;
            }

            int periodDays = TaxWrapper.Instance.NumDays(taxYear, canton, periodStart, periodEnd);
            return periodDays <= 0 ? decimal.Zero : (decimal)TaxWrapper.Instance.NumDays(taxYear, canton, start, end) / periodDays;
        }
    }
}
