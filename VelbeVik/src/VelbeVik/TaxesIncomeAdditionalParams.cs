using System;
using System.Globalization;
using LorroTia.EvriVia.Logging;

namespace VelbeVik
{
    /// <summary>
    /// Additional parameters for taxes calculation income
    /// </summary>
    [Serializable]
    public class TaxesIncomeAdditionalParams
    {
        /// <summary>
        /// logger instance
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger(typeof(TaxesIncomeAdditionalParams));

        /// <summary>
        /// for BL and UR only
        /// </summary>
        public decimal? IncomeSecondEarner { get; set; }

        /// <summary>
        /// for GE only
        /// </summary>
        public decimal? RebateGe { get; set; }

        /// <summary>
        /// for canton NW belongs to this income
        /// </summary>
        public decimal? IncomeMovablePropertyWithoutPrivilegedDividends { get; set; }

        /// <summary>
        /// empty constructor
        /// </summary>
        public TaxesIncomeAdditionalParams()
        {
        }

        /// <summary>
        /// Constructor defiend for "belongs to this income", where "this income" is TaxableIncome (regular income)
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton">shortname of canton</param>
        /// <param name="specialValue">depending on the Canton, this can be the additional income second earner, rebate GE, income movableproperty without privilegeddividends</param>
        public TaxesIncomeAdditionalParams(int year, string shortnameCanton, string specialValue)
        {
            try
            {
                // Spaces and apostrophes are removed first so grouped input such as "12 500" or
                // "12'500" parses as 12500 under the invariant culture, where the apostrophe is no
                // group separator.
                specialValue = specialValue.Replace(" ", "");
                specialValue = specialValue.Replace("'", "");
                // Input that still cannot be parsed leaves every property null, with no log entry,
                // so the calculation runs as if no extra value had been given.
                if (!decimal.TryParse(specialValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal v))
                {
                    return;
                }

                // The rules below are independent ifs and each sets a different canton's property.
                // A single canton and year can match at most one of them: UR before 2009, BL
                // before 2007, GE before 2010, NW from 2008. Any other combination leaves all
                // three properties null.
                if (shortnameCanton == "UR" && year < 2009)
                {
                    IncomeSecondEarner = v;
                }

                if (shortnameCanton == "BL" && year < 2007)
                {
                    IncomeSecondEarner = v;
                }

                if (shortnameCanton == "GE" && year < 2010)
                {
                    RebateGe = v;
                }

                if (shortnameCanton == "NW" && year > 2007)
                {
                    IncomeMovablePropertyWithoutPrivilegedDividends = v;
                }
            }
            catch (Exception ex)
            {
                // A null specialValue ends up here through Replace, so it is logged and swallowed,
                // and the instance stays empty instead of throwing to the caller.
                logger.Error("Parsing TaxesIncomeAdditionalParams failes", ex);
            }
        }
    }
}
