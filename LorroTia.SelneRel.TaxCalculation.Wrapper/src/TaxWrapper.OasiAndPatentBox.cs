/*
 * Turns caller-facing tax inputs into the form the VelbeVik tax calculator expects, and forwards
 * each request to the calculator's shared default instance through TaxLogic.Instance. Canton enums
 * and domicile data are first reduced to a canton short name or sort number with CantonMapper, and
 * results are sometimes mapped back or negated. Some methods catch every exception, log it through
 * the shared static Logger and rethrow it as GeneralWrapperException with the original kept as
 * inner exception; the others let calculator exceptions pass through unchanged. No method reads or
 * writes instance state, so results depend only on the arguments and the calculator.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Properties;
using LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DomicileData = LorroTia.SelneRel.BusinessObjects.DomicileData;
using TaxCalculator = VelbeVik.TaxCalculator;
using Decimal = System.Decimal;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper
{
    /// <summary>
    /// Schnittstelle zu Selnerel
    /// </summary>
    public partial class TaxWrapper
    {
        #region Properties

        /// <summary>
        /// One logger shared by all members of this partial class, used only to record failures
        /// just before they are rethrown.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TaxWrapper));

        #region Instance

        /// <summary>
        /// ExecutionAndPublication lets only one thread run the factory, so concurrent first access
        /// still produces a single TaxWrapper.
        /// </summary>
        private static readonly Lazy<TaxWrapper> LazyWrapper = new Lazy<TaxWrapper>(() => new TaxWrapper(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion Instance

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs three steps in order: map the exchange parameters to calculator types, compute the
        /// non-gainful OASI result, then map it back. A failure in any step, including the mappers,
        /// is logged and rethrown wrapped.
        /// </summary>
        public ExchangeObjects.OasiNonGainfulResult CalculateOasiNonGainful(ExchangeObjects.OasiNonGainfulParams param)
        {
            try
            {
                var parameter = OasiNonGainfulParamsMapper.Instance.Map(param);
                var result = TaxCalculator.Default.OasiNonGainful(parameter);
                return OasiNonGainfulResultMapper.Instance.Map(result);
            }
            catch (Exception exc)
            {
                var text = Resources.ExceptionTextCalculateOasiNonGainfulFailed;
                Logger.Error(text, exc);
                throw new GeneralWrapperException(text, exc);
            }
        }

        /// <summary>
        /// Gibt den Steuerkoffizienten für einen Kanton bzw. Gemeinde und Kirche für ein bestimmtes Steuerjahr zurück
        /// </summary>
        /// <param name="taxYear">Steuerjahr</param>
        /// <param name="canton">Kanton bzw. Gemeinde und Kirche</param>
        public BusinessObjects.CoefficientTax.CoefficientCanton GetCantonMunicipalityParishCoefficient(int taxYear, CantonType canton)
        {
            // The mapping runs before the try, so a failure here reaches the caller unwrapped and
            // unlogged; the mapped sort number is reused below in the error text.
            var municipalSortNumber = CantonMapper.Instance.Map(canton);

            try
            {
                var result = TaxLogic.Instance.GetCantonCoefficient(taxYear, municipalSortNumber);
                return CantonCoefficientTaxMapper.Instance.Map(result);
            }
            catch (Exception exc)
            {
                // The message includes the year and the mapped sort number, so the log shows which
                // coefficient lookup failed.
                var text = string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextTaxCoefficient, taxYear, municipalSortNumber);
                Logger.Error(text, exc);
                throw new GeneralWrapperException(text, exc);
            }
        }

        public Decimal DeductionHealthCareCosts(int year, CantonType? canton, Decimal pureIncome, Decimal? effectiveHealthCosts)
        {
            // The nullable canton is mapped outside the try, so how a null or unmappable canton
            // behaves depends on CantonMapper, and any error from it is not wrapped.
            var shortName = CantonMapper.Instance.Map(canton);

            try
            {
                var result = TaxLogic.Instance.DeductionHealthCareCosts(year, shortName, pureIncome, effectiveHealthCosts);
                // The sign is flipped, so a value of 1200 from the calculator is returned as
                // -1200.
                return result * Decimal.MinusOne;
            }
            catch (Exception exc)
            {
                // The message uses the unmapped canton, so a null canton prints as an empty field.
                var text = string.Format(CultureInfo.CurrentCulture, "Deduction health care costs could not be calculated {0} {1}", year, canton);
                Logger.Error(text, exc);
                throw new GeneralWrapperException(text, exc);
            }
        }

        /// <summary>
        /// Berechnung der Drittbetreuung für minderjährige Kinder
        /// </summary>
        /// <returns>Summe der zu berücksichtigenden Kosten</returns>
        public DetailThirdPartyChildCareResult DeductionThirdPartyCareChild(int year, CantonType canton, ThirdPartyCareChild child)
        {
            var shortName = CantonMapper.Instance.Map(canton);
            var result = new DetailThirdPartyChildCareResult();

            try
            {
                // The single child is wrapped in a one-element list because the calculator only
                // takes a collection of children.
                var mapped = new List<ThirdPartyCareChild> { child };
                // The same child list is calculated twice: once for the mapped canton and once
                // with "CH" for the federal level, and both totals are negated. If the cantonal
                // call throws, the federal call never runs.
                result.ExpensesCanton = TaxLogic.Instance.DeductionThirdPartyCareChildren(year, shortName, mapped) * Decimal.MinusOne;
                result.ExpensesFederal = TaxLogic.Instance.DeductionThirdPartyCareChildren(year, "CH", mapped) * Decimal.MinusOne;
            }
            catch (Exception exc)
            {
                var text = string.Format(CultureInfo.CurrentCulture, "Deduction third party child care costs could not be calculated {0} {1}", year, canton);
                Logger.Error(text, exc);
                throw new GeneralWrapperException(text, exc);
            }

            // Reached only when both calculations succeeded, so a returned result always has both
            // fields set.
            return result;
        }

        /// <summary>
        /// Gets the relevant tax rate value of patent box tax deduction
        /// </summary>
        /// <param name="year">The tax year</param>
        /// <param name="shortNameCanton">The canton</param>
        /// <returns>Tax rate value</returns>
        public Decimal GetPatentBoxDeductionTaxRateValue(int year, string shortNameCanton)
        {
            // This patent-box getter and the three below it have no try/catch. Calculator
            // exceptions reach the caller unwrapped, and the canton string is passed on unmapped.
            return TaxLogic.Instance.GetPatentBoxDeductionTaxRateValue(year, shortNameCanton);
        }

        /// <summary>
        /// Gets the relevant tax rate value of patent box research and development tax deduction
        /// </summary>
        /// <param name="year">The tax year</param>
        /// <param name="shortNameCanton">The canton</param>
        /// <returns>Tax rate value</returns>
        public Decimal GetPatentBoxResearchDevelopmentDeductionTaxRateValue(int year, string shortNameCanton)
        {
            return TaxLogic.Instance.GetPatentBoxResearchDevelopmentDeductionTaxRateValue(year, shortNameCanton);
        }

        /// <summary>
        /// Gets the relevant tax rate value of patent box tax deduction limitation
        /// </summary>
        /// <param name="year">The tax year</param>
        /// <param name="shortNameCanton">The canton</param>
        /// <returns>Tax rate value</returns>
        public Decimal GetPatentBoxLimitationDeductionTaxRateValue(int year, string shortNameCanton)
        {
            return TaxLogic.Instance.GetPatentBoxLimitationDeductionTaxRateValue(year, shortNameCanton);
        }

        /// <summary>
        /// Gets the special taxation for box entry
        /// </summary>
        /// <param name="year">The tax year</param>
        /// <param name="shortNameCanton">The canton</param>
        /// <param name="totalResearchDevelopment">The total of research and development (auxiliary object)</param>
        /// <returns>Value of special taxation</returns>
        public decimal? GetBoxEntrySpecialTax(int year, string shortNameCanton, decimal? totalResearchDevelopment)
        {
            // Both the nullable research total and the nullable result are passed straight
            // through, so any null handling is up to the calculator.
            return TaxLogic.Instance.GetBoxEntrySpecialTax(year, shortNameCanton, totalResearchDevelopment);
        }

        /// <summary>
        /// Calculation TooltipText for family compensation fund
        /// </summary>
        public string GetFamilyCompensationFundContributionTooltipText(
                        decimal? contributionNonGainfulAmount, 
                        decimal? contributionNonGainfulRate, 
                        decimal? minimumContribution, 
                        decimal netContribution, 
                        decimal? realOasiContributionAmount, 
                        int taxYear, 
                        CantonType? canton,
                        BusinessObjects.Language language)
        {
            // Without a non-gainful amount or a canton there is nothing to explain, so no
            // calculator call is made and an empty tooltip is returned.
            if (!contributionNonGainfulAmount.HasValue || !canton.HasValue)
            {
                return string.Empty;
            }

            var languageType = Mapping.Converter.LanguageTypeConverter.Instance.Convert(language);
            // The short name here is the enum member's name from ToString, not a CantonMapper
            // result as in the other methods.
            var shortNameCanton = canton.ToString();

            var parameter = new FamilyCompensationFundParams
            {
                ContributionNonGainfulAmount = contributionNonGainfulAmount,
                ContributionNonGainfulRate = contributionNonGainfulRate,
                Language = languageType,
                MinimumContribution = minimumContribution,
                NetContribution = netContribution,
                RealOasiContributionAmount = realOasiContributionAmount,
                TaxYear = taxYear,
                ShortNameCanton = shortNameCanton
            };

            return TaxLogic.Instance.GetFamilyCompensationFundContributionTooltip(parameter);
        }

        /// <summary>
        /// Verteilung der kantonal anrechenbaretn keinem Amt zugeordneten Wert an die Kommunen+Kirchenausmittlung
        /// </summary>
        public Dictionary<int, decimal> CalculateInvestmentIncomePerDomicile(IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, int taxYear)
        {
            // Collects the ids of domestic domiciles, grouped by canton short name. Domiciles with
            // a Country value are left out, so foreign domiciles take no part in the distribution.
            var cantonIds = new Dictionary<string, List<int>>();

            foreach (var domicile in taxPayer.Domiciles)
            {
                if (!domicile.DomicileData.Country.HasValue)
                {
                    //Kanton lookup
                    string cantonShortNname = CantonMapper.Instance.Map(domicile.DomicileData.Canton);
                    List<int> domicileIds;
                    if (!cantonIds.TryGetValue(cantonShortNname, out domicileIds))
                    {
                        domicileIds = new List<int>();
                        cantonIds.Add(cantonShortNname, domicileIds);
                    }
                    domicileIds.Add(domicile.Id);
                }
            }

            Dictionary<int, (decimal taxable, decimal calculated)> domicileIdTaxableValues = new Dictionary<int, (decimal taxable, decimal calculated)>();
            // Flattens all grouped ids into one distinct list, used as the filter for the domicile
            // results below.
            var domiciles = cantonIds.SelectMany(d => d.Value).Distinct().ToList();

            // Only results for domestic domiciles are kept. Because Dictionary.Add throws on a
            // repeated key, two results with the same DomicileId would abort the call.
            foreach (var domicileId in taxPayerResult.DomicileResults.Where(d => domiciles.Contains(d.DomicileId)))
            {
                // A missing calculated investment income is counted as 0, while the taxable assets
                // are taken as they are.
                domicileIdTaxableValues.Add(domicileId.DomicileId, (domicileId.TaxableValueResult.TaxableAssets, domicileId.TaxableValueResult.CalculatedInvestmentIncome.GetValueOrDefault()));
            }

            var param = new InvestmentIncomeParams
            {
                CantonDomicileId = cantonIds,
                DomicileIdTaxableValues = domicileIdTaxableValues,
                TaxYear = taxYear
            };

            // The calculator receives both the canton grouping and the per-domicile values, and
            // returns amounts keyed by domicile id.
            return TaxLogic.Instance.CalculateInvestmentIncomePerDomicile(param);
        }

        /// <summary>
        /// Berechnung der relevanten Aufwendungen bei Sonderbesteuerung
        /// </summary>
        public Decimal GetRelevantPurchaseCosts(DomicileData domicileData, DateTime? acquisitionDate, decimal aquisitionPrice, decimal propertyGainIndex, DateTime salesDate, bool notSubjectToSurcharge, Decimal salePrice)
        {
            // Foreign property is handled as a special case: it gets no relevant purchase costs,
            // and the calculator is not consulted.
            if (domicileData.Country.HasValue)
            {
                //Sonderbehandlung für ausländische Objekte
                return Decimal.Zero;
            }

            var shortCantonName = CantonMapper.Instance.Map(domicileData.Canton);
            return TaxLogic.Instance.GetRelevantPurchaseCosts(shortCantonName, acquisitionDate, aquisitionPrice, propertyGainIndex, salesDate, notSubjectToSurcharge, salePrice);
        }

        /// <summary>
        /// Berechnung mögliche Schuldzinsen für den übergebenen Besteuerungszeitraum
        /// </summary>
        /// <returns>mögliche Schuldzinsen</returns>
        public Decimal CalculateMaxPossibleMortgageInterests(int? yearOfFirstTimePurchase, int taxYear)
        {
            // The abolition year is fetched from the calculator on every call rather than cached.
            var yearOfAbolitionNotionalRentalValue = GetYearOfAbolitionNotionalRentalValue();
            
            // Returns zero in three cases: the tax year is before the abolition year, the first
            // purchase year is unknown, or the purchase year is later than the tax year. For
            // example, a purchase in the year after the tax year yields 0.
            if (taxYear < yearOfAbolitionNotionalRentalValue || !yearOfFirstTimePurchase.HasValue || yearOfFirstTimePurchase.Value > taxYear)
                return decimal.Zero;
           
            return TaxLogic.Instance.CalculateMaxPossibleMortgageInterests(yearOfFirstTimePurchase.Value, taxYear);
        }

        /// <summary>
        /// Get the year of abolition notional rental value 
        /// </summary>
        public int GetYearOfAbolitionNotionalRentalValue()
        {
            // Also used by CalculateMaxPossibleMortgageInterests as the first year in which
            // mortgage interests can be computed.
            return TaxLogic.Instance.GetYearOfAbolitionNotionalRentalValue();
        }

        #endregion Methods
    }
}
