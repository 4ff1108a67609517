/*
 * Builds tax figures and display text that depend on the canton. It formats the family
 * compensation fund contribution tooltip from language-specific text templates, merges investment
 * income per domicile across cantons, derives relevant purchase costs from a real estate holding
 * period, and caps mortgage interest by years since first purchase. Each canton-dependent method
 * first loads the canton data for a tax year through Default.GetCantonData, then passes the
 * canton-specific rule to that object. A static logger and one lazily created shared instance
 * belong to the class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using Google.Protobuf;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        #region Members

        private static readonly ILogger logger = LogManager.GetLogger(typeof(TaxCalculator));
        /// <summary>
        /// ExecutionAndPublication makes sure the factory runs once, even when several threads ask
        /// for the instance at the same moment.
        /// </summary>
        private static readonly Lazy<TaxCalculator> lazyInstance = new Lazy<TaxCalculator>(() => new TaxCalculator(), LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion


        /// <summary>
        ///     The tooltip of the controls which display the FAK contribution.
        /// </summary>
        /// <param name="parameter">The FAK parameter.</param>
        public string GetFamilyCompensationFundContributionTooltip(FamilyCompensationFundParams parameter)
        {
            string rateStr = null;
            decimal fakAmount = 0;
            decimal? minFakContribution = null;
            decimal netContribution = 0;
            decimal? nonGainfulActivityMinContribution = null;
            // Turns a fractional rate into a percentage for display, e.g. 0.05 * 100 = 5.00.
            var dec = 100; // percent (1.0 = 100 %)


            // get the key of the fak rate text
            var rateKey = Default.GetCantonData(parameter.TaxYear, parameter.ShortNameCanton).GetTooltipKey();
            // A canton without a tooltip key gets an empty string, and no text templates are
            // looked up.
            if (string.IsNullOrWhiteSpace(rateKey)) return string.Empty;

            var descriptionTemplate = textTemplates["TooltipFakContribution", parameter.Language];
            rateStr = textTemplates[rateKey, parameter.Language];
            // The same nullable variable is reused three times, and each later check depends on
            // the value assigned just before it. Here it only supplies fakAmount, which becomes 0
            // when the amount is null.
            nonGainfulActivityMinContribution = parameter.RealOasiContributionAmount;
            fakAmount = nonGainfulActivityMinContribution.GetValueOrDefault();
            minFakContribution = parameter.MinimumContribution;
            netContribution = parameter.NetContribution;
            nonGainfulActivityMinContribution = parameter.ContributionNonGainfulAmount;

            var tooltip = string.Empty;
            // The amount part of the tooltip is only built when ContributionNonGainfulAmount is
            // set.
            if (nonGainfulActivityMinContribution != null)
                tooltip = string.Format(CultureInfo.CurrentCulture, descriptionTemplate, netContribution.ToString("N2"),
                    fakAmount.ToString("N2"));

            nonGainfulActivityMinContribution = parameter.ContributionNonGainfulRate;
            var tooltipZi = string.Empty;
            // The rate part is only built when ContributionNonGainfulRate is set. Its template
            // takes the percent rate, the minimum contribution (0 when null) and the fund amount.
            if (nonGainfulActivityMinContribution != null)
                tooltipZi = string.Format(CultureInfo.CurrentCulture, rateStr,
                    (nonGainfulActivityMinContribution * dec)?.ToString("N2"),
                    minFakContribution.GetValueOrDefault().ToString("N2"),
                    fakAmount.ToString("N2"));

            var tooltipTotal = string.Empty;
            if (!string.IsNullOrEmpty(tooltip)) tooltipTotal = tooltip;

            // The two parts are joined with a line break. When only the rate part exists, the
            // result starts with that line break.
            if (!string.IsNullOrEmpty(tooltipZi)) tooltipTotal = tooltipTotal + Environment.NewLine + tooltipZi;

            return tooltipTotal;
        }


        /// <summary>
        ///     Calculates the investment income per domicile.
        /// </summary>
        public Dictionary<int, decimal> CalculateInvestmentIncomePerDomicile(InvestmentIncomeParams parameter)
        {
            var investmentIncomePerDomicile = new Dictionary<int, decimal>();
            // Each domicile canton adds its own map, loaded with that canton's parameters for the
            // tax year. Cantons that return null are skipped.
            foreach (var cantonShortName in parameter.CantonDomicileId.Keys)
            {
                // load parameters depending on the tax year
                var calc = Default.GetCantonData(parameter.TaxYear, cantonShortName);
                var investmentIncomePerDomicileTmp = calc.GetInvestmentIncomeMap(parameter);
                if (investmentIncomePerDomicileTmp != null)
                    investmentIncomePerDomicile.AddRange(investmentIncomePerDomicileTmp);
            }

            // Returns null, not an empty dictionary, when no canton produced any entries.
            return investmentIncomePerDomicile.Count > 0 ? investmentIncomePerDomicile : null;
        }


        /// <summary>
        ///     Returns the relevant purchase costs.
        /// </summary>
        public decimal GetRelevantPurchaseCosts(string shortNameCanton, DateTime? acquisitionDate,
            decimal aquisitionPrice, decimal propertyGainIndex, DateTime salesDate, bool notSubjectToSurcharge,
            decimal salePrice)
        {
            // loads the canton specific parameters
            var calc = Default.GetCantonData(salesDate.Year, shortNameCanton);
            // Without an acquisition date, the period runs from the sales date to itself and so
            // holds zero years.
            var holdingPeriod = CalculateRealEstateHoldingPeriod(salesDate, acquisitionDate ?? salesDate);
            // Only the whole years of the holding period reach the canton-specific range
            // calculation.
            var relevantPurchaseCosts = calc.CalculateRangeAmount(holdingPeriod.Years, notSubjectToSurcharge,
                aquisitionPrice, propertyGainIndex, salePrice);
            return relevantPurchaseCosts;
        }


        /// <summary>
        ///     Returns the year of abolition notional rental value.
        /// </summary>
        public int GetYearOfAbolitionNotionalRentalValue()
        {
            return YEAR_OF_ABOLITION_NOTIONAL_RENTAL_VALUE;
        }


        /// <summary>
        ///     Calculates the max possible mortgage interests for a year.
        /// </summary>
        /// <param name="yearOfFirstTimePurchase">The year of first time purchase.</param>
        /// <param name="taxYear">The tax year.</param>
        public decimal CalculateMaxPossibleMortgageInterests(int yearOfFirstTimePurchase, int taxYear)
        {
            var diff = taxYear - yearOfFirstTimePurchase;
            // The cap drops by 500 per year from 5000 and never goes below 0. For example, a
            // purchase in 2020 with tax year 2023 gives diff 3 and a cap of 3500. From ten years
            // on the cap is 0.
            return Math.Max(5000 - diff * 500, 0);
        }


        internal enum DateDifferenceUnit
        {
            Years = 0,
            Months = 1,
            Days = 2
        }
    }
}
