/*
 * Computes the income tax result for one variant with a leading taxpayer and, when the partnership
 * marks them active, a second taxpayer. Calculate runs a fixed chain of steps. It builds the
 * result shell and per-taxpayer intermediate results, then creates the domicile results. Next it
 * computes inter-domicile repartition for taxpayers who have it, and from that the taxable values
 * and investment income. Then it assigns domicile net income and runs the detail calculator. Last
 * it computes domicile taxes and adds them into the taxpayer and variant totals. Every step
 * changes the shared IncomeVariantResult and DomicileResultBuilder objects in place, so each step
 * depends on what the earlier steps have already written.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset
{
    public static class IACalculator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(IACalculator));
        /// <summary>
        /// Shared instance that only GetDomicileDisplayText uses, to name foreign countries.
        /// </summary>
        private static readonly CountryTypeLocalizer CountryLocalizer = new CountryTypeLocalizer();
       
        /// <summary>
        /// A null variant throws ArgumentNullException directly. Any failure inside the pipeline is
        /// logged and rethrown as GeneralLogicException carrying the variant year. This includes a
        /// Single lookup that finds zero or several taxpayer results.
        /// </summary>
        public static IncomeVariantResult Calculate(IncomeVariant variant)
        {
            #region PARAMETER CHECKING & INTIALIZATION

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            #endregion

            try
            {
                var iaVariantResult = new IncomeVariantResultFactory().CreateVariantResult(variant);

                var aggregationData = AggregateVariant(iaVariantResult, variant);
                // The taxpayer results must be in TaxPayerResults before the later steps run,
                // because those steps find them by TaxPayerId with Single.
                iaVariantResult.TaxPayerResults.AddRange(aggregationData.Select(data => data.TaxPayerResult).ToList());

                // Adds each taxpayer's domicile results to its TaxPayerResult. It returns one
                // builder per taxpayer that pairs each domicile with its result, and the remaining
                // steps reuse these builders.
                var interDomDetailCalculations = CalcDetailsWithoutRepartitionIncome(variant, iaVariantResult, aggregationData);

                // The map is keyed by taxpayer id, then by domicile id. It has entries only for
                // taxpayers for whom HasRepartition is true.
                var repartitionMap = CalcInterDomicileRepartition(variant, iaVariantResult);

                // Sets CalculationData on each domestic domicile context.
                // CalcAllDetailsFromCantonData later passes that data to the domicile tax
                // calculation.
                CalcDetailsWithRepartitionIncomeTax(variant, iaVariantResult, interDomDetailCalculations, repartitionMap);

                AssignDomicileNetIncome(variant, iaVariantResult);

                new IncomeVariantDetailCalculator().CalculateVariantDetails(variant, iaVariantResult, interDomDetailCalculations);

                CalcAllDetailsFromCantonData(variant, iaVariantResult, interDomDetailCalculations);

                return iaVariantResult;
            }
            catch (Exception ex)
            {
                var message = string.Format(CultureInfo.CurrentCulture, "Income taxes for year {0} not calculated.", variant.Year);
                Logger.Error(message, ex);
                throw new GeneralLogicException(message, ex);
            }
        }

        /// <summary>
        /// True only when the taxpayer has at least two domiciles and every one of them has
        /// IncomeDetails. For example, two domiciles where one has null IncomeDetails gives false,
        /// and a single domicile always gives false.
        /// </summary>
        public static bool HasRepartition(IncomeTaxPayer taxPayer)
        {
            if (taxPayer == null)
            {
                throw new ArgumentNullException("taxPayer");
            }

            if (taxPayer.Domiciles.Count > 1)
            {
                return taxPayer.Domiciles.All(o => o.IncomeDetails != null);
            }

            return false;
        }

        /// <summary>
        /// Picks the first usable source of text. A description that is not blank wins. Next comes
        /// the localized country name, but only if the domicile is foreign and a country is set.
        /// Otherwise the result is "municipality (canton)" with the canton enum formatted
        /// invariantly. A foreign domicile with no country therefore also falls back to the
        /// municipality form.
        /// </summary>
        public static string GetDomicileDisplayText(string description, bool isForeignCountry, CountryType? country, string municipality, CantonType canton)
        {
            if (!string.IsNullOrWhiteSpace(description))
            {
                return description;
            }

            if (isForeignCountry && country.HasValue)
            {
                return CountryLocalizer.GetLocalizedString(country.Value);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", municipality, canton);
        }

        private static Dictionary<int, Dictionary<int, IncomeDomicileRepartitionIncomeResult>> CalcInterDomicileRepartition(IncomeVariant variant, IncomeVariantResult iaVariantResult)
        {
            Dictionary<int, Dictionary<int, IncomeDomicileRepartitionIncomeResult>> ret;
            #region CALCULATE REPARTITION PER DOMICILE
            {
                var repartitionCalculator = new RepartitionCalculator();
                var repartitionIncomeCalculator = new RepartitionIncomeCalculator();
                ret = new Dictionary<int, Dictionary<int, IncomeDomicileRepartitionIncomeResult>>();

                // The leading taxpayer is checked without a null test. Only the second taxpayer is
                // guarded for null and partnership activity.
                if (HasRepartition(variant.TaxPayerLeading))
                {
                    IncomeTaxPayerResult leadingResult = iaVariantResult.TaxPayerResults.Single(r => r.TaxPayerId == variant.TaxPayerLeading.Id);
                    // CalculateRepartition runs on the taxpayer result before the repartition
                    // income is computed from that same result.
                    repartitionCalculator.CalculateRepartition(variant.TaxPayerLeading, leadingResult, variant.Year);
                    Dictionary<int, IncomeDomicileRepartitionIncomeResult> repartitionDomLeading = repartitionIncomeCalculator.CalculateDomicileRepartitionIncome(variant.Year, variant.TaxPayerLeading, leadingResult, variant.Family, iaVariantResult.Partnership);

                    // Add throws if the leading and second taxpayers share an Id; the error is
                    // wrapped by the catch in Calculate.
                    ret.Add(variant.TaxPayerLeading.Id, repartitionDomLeading);
                }

                if (variant.TaxPayerSecond != null
                    && Common.CommonHelper.IsSecondTaxPayerActive(iaVariantResult.Partnership)
                    && HasRepartition(variant.TaxPayerSecond))
                {
                    IncomeTaxPayerResult secondResult = iaVariantResult.TaxPayerResults.Single(r => r.TaxPayerId == variant.TaxPayerSecond.Id);
                    repartitionCalculator.CalculateRepartition(variant.TaxPayerSecond, secondResult, variant.Year);
                    Dictionary<int, IncomeDomicileRepartitionIncomeResult> repartitionDomSecond = repartitionIncomeCalculator.CalculateDomicileRepartitionIncome(variant.Year, variant.TaxPayerSecond, secondResult, variant.Family, iaVariantResult.Partnership);

                    ret.Add(variant.TaxPayerSecond.Id, repartitionDomSecond);
                }
            }
            #endregion
            return ret;
        }

        private static void AssignDomicileNetIncome(IncomeVariant variant, IncomeVariantResult iaVariantResult)
        {
            var repartitionIncomeCalculator = new RepartitionIncomeCalculator();

            if (HasRepartition(variant.TaxPayerLeading))
            {
                IncomeTaxPayerResult leadingResult = iaVariantResult.TaxPayerResults.Single(r => r.TaxPayerId == variant.TaxPayerLeading.Id);
                repartitionIncomeCalculator.AssignDomicileNetIncome(variant.TaxPayerLeading, leadingResult, variant.Year);
            }

            if (variant.TaxPayerSecond != null
                && Common.CommonHelper.IsSecondTaxPayerActive(iaVariantResult.Partnership)
                && HasRepartition(variant.TaxPayerSecond))
            {
                IncomeTaxPayerResult secondResult = iaVariantResult.TaxPayerResults.Single(r => r.TaxPayerId == variant.TaxPayerSecond.Id);
                repartitionIncomeCalculator.AssignDomicileNetIncome(variant.TaxPayerSecond, secondResult, variant.Year);
            }
        }

        private static void CalcDetailsWithRepartitionIncomeTax(IncomeVariant variant, IncomeVariantResult iaVariantResult, Collection<DomicileResultBuilder> detailCalculations, Dictionary<int, Dictionary<int, IncomeDomicileRepartitionIncomeResult>> repartitionMap)
        {
            // A taxpayer missing from the map gets an empty dictionary, so each of its domiciles
            // receives a null repartition income.
            foreach (var taxPayerDetailCalculations in detailCalculations)
            {
                Dictionary<int, IncomeDomicileRepartitionIncomeResult> domicileRepartition;
                if (!repartitionMap.TryGetValue(taxPayerDetailCalculations.TaxPayerResult.TaxPayer.Id, out domicileRepartition))
                {
                    domicileRepartition = new Dictionary<int, IncomeDomicileRepartitionIncomeResult>();
                }

                foreach (var calculation in taxPayerDetailCalculations.DomicileResults)
                {
                    // Domiciles with a country value are treated as foreign and skipped. They get
                    // no taxable value and no CalculationData.
                    if (!calculation.Domicile.DomicileData.Country.HasValue)
                    {
                        IncomeDomicileRepartitionIncomeResult repartitionIncome;
                        // When the lookup fails, repartitionIncome stays null, and the taxable
                        // value is computed without repartition income.
                        domicileRepartition.TryGetValue(calculation.Domicile.Id, out repartitionIncome);

                        TaxableValueHolder taxableValue = CalculateDomicileTaxableValue(taxPayerDetailCalculations.TaxPayerResult, calculation.Domicile, calculation.DomicileResult, variant.Year, repartitionIncome);
                        calculation.CalculationData = taxableValue;
                        // This replaces the whole TaxableValueResult object. The investment income
                        // below writes into that object, so it has to run afterwards or its value
                        // would be discarded.
                        calculation.DomicileResult.TaxableValueResult = taxableValue.TaxableValueResult;
                    }
                }
            }

            #region CALCULATE INVESTMENT INCOME TAXABLE VALUE
            {
                IncomeTaxPayerResult leadingTaxPayerResult = iaVariantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == variant.TaxPayerLeading.Id);
                CalculateInvestmenIncomeAmount(variant.TaxPayerLeading, leadingTaxPayerResult, variant.Year);

                if (variant.TaxPayerSecond != null && Common.CommonHelper.IsSecondTaxPayerActive(iaVariantResult.Partnership))
                {
                    IncomeTaxPayerResult secondTaxPayerResult = iaVariantResult.TaxPayerResults.Single(tp => tp.TaxPayerId == variant.TaxPayerSecond.Id);

                    CalculateInvestmenIncomeAmount(variant.TaxPayerSecond, secondTaxPayerResult, variant.Year);
                }
            }
            #endregion
        }

        /// <summary>
        /// Computes taxes for each domestic domicile and adds credits, totals and due taxes first
        /// into the taxpayer result, then into the variant totals.
        /// </summary>
        private static void CalcAllDetailsFromCantonData(IncomeVariant variant, IncomeVariantResult iaVariantResult, IEnumerable<DomicileResultBuilder> taxPayerDetailCalculationsLookup)
        {
            var domicileTaxCalculator = new DomicileTaxCalculator();

            foreach (var iTaxPayerDetailCalculation in taxPayerDetailCalculationsLookup)
            {
                IntermediateIncomeTaxPayerResult taxPayerResult = iTaxPayerDetailCalculation.TaxPayerResult;
                // The grouping covers all domicile results, including foreign ones that the loop
                // below skips. A foreign domicile can therefore be the first entry of a canton
                // group.
                var calcPerCanton = iTaxPayerDetailCalculation.DomicileResults.GroupBy(x => x.Domicile.DomicileData.Canton).ToList();

                List<int> visitedCantons = new List<int>();
                List<int> visitedZipCodesPerCanton = new List<int>();
                List<int> visitedParishesLeading = new List<int>();
                List<int> visitedParishesSecond = new List<int>();

                // Without repartition all four flags stay false. With repartition, each flag is
                // true when the domicile is not the first one in its canton, municipality, leading
                // parish or second parish group.
                bool hasRepartition = HasRepartition(taxPayerResult.TaxPayer);
                if (hasRepartition)
                {
                    FindRepartitionCalculationIDs(calcPerCanton, visitedCantons, visitedZipCodesPerCanton, visitedParishesLeading, visitedParishesSecond);
                }

                foreach (var calculation in iTaxPayerDetailCalculation.DomicileResults)
                {
                    if (!calculation.Domicile.DomicileData.Country.HasValue)
                    {
                        bool call;
                        bool callSuisse;
                        bool lastpl;
                        bool lastps;

                        call = callSuisse = lastpl = lastps = false;
                        if (hasRepartition)
                        {
                            // Example: domiciles 1 and 2 share a canton, municipality and both
                            // parishes. Every visited list then holds only 1. Domicile 1 gets all
                            // four flags false and domicile 2 gets all four true.
                            call = !visitedCantons.Contains(calculation.Domicile.Id);
                            callSuisse = !visitedZipCodesPerCanton.Contains(calculation.Domicile.Id);
                            lastpl = !visitedParishesLeading.Contains(calculation.Domicile.Id);
                            lastps = !visitedParishesSecond.Contains(calculation.Domicile.Id);
                        }

                        var taxAmounts = domicileTaxCalculator.CalculateDomicileTaxes(variant, iaVariantResult, taxPayerResult, calculation.Domicile, calculation.DomicileResult, calculation.CalculationData, call, callSuisse, lastpl, lastps);

                        // A null tax amount adds zero through GetValueOrDefault.
                        taxPayerResult.TaxPayerResult.TaxPayerTotalCredits += taxAmounts.TotalCredits.GetValueOrDefault();
                        taxPayerResult.TaxPayerResult.TaxPayerTotal += taxAmounts.TaxesTotal.GetValueOrDefault();
                        taxPayerResult.TaxPayerResult.TaxPayerTotalDueTax += taxAmounts.DueTaxes.GetValueOrDefault();
                    }
                }

                // Each taxpayer's totals are added to the variant totals once, after all of that
                // taxpayer's domiciles are done. The += accumulates onto whatever the variant
                // already holds.
                iaVariantResult.VariantTotal += taxPayerResult.TaxPayerResult.TaxPayerTotal;
                iaVariantResult.VariantTotalCredits += taxPayerResult.TaxPayerResult.TaxPayerTotalCredits;
                iaVariantResult.VariantTotalDueTax += taxPayerResult.TaxPayerResult.TaxPayerTotalDueTax;
            }
        }

        /// <summary>
        /// Fills the four lists with the Id of the first domicile in each group. GroupBy keeps the
        /// order in which keys first appear, so "first" follows the order of DomicileResults.
        /// </summary>
        private static void FindRepartitionCalculationIDs(IEnumerable<IGrouping<CantonType, DomicileCalculationContext>> calcPerCanton, 
            List<int> visitedCantons, List<int> visitedZipCodesPerCanton, List<int> visitedParishesLeading, List<int> visitedParishesSecond)
        {
            foreach (IGrouping<CantonType, DomicileCalculationContext> incomeDomicileResultPerCanton in calcPerCanton)
            {
                visitedCantons.Add(incomeDomicileResultPerCanton.First().Domicile.Id);

                // Municipalities are matched case-insensitively under the invariant culture. For
                // example, "Bern" and "BERN" form one group, and only one Id is recorded for both.
                foreach (IGrouping<string, DomicileCalculationContext> incomeDomicileResultPerMunicipality in incomeDomicileResultPerCanton.GroupBy(m => m.Domicile.DomicileData.Municipality, m => m, StringComparer.InvariantCultureIgnoreCase).ToList())
                {
                    visitedZipCodesPerCanton.Add(incomeDomicileResultPerMunicipality.First().Domicile.Id);

                    // Parish names are grouped with the default case-sensitive comparer, and only
                    // within one municipality. The same parish name in two municipalities is
                    // recorded twice.
                    List<IGrouping<string, DomicileCalculationContext>> parishesLeading =
                        incomeDomicileResultPerMunicipality.GroupBy(p => p.Domicile.DomicileData.ParishLeading).ToList();
                    List<IGrouping<string, DomicileCalculationContext>> parishesSecond =
                        incomeDomicileResultPerMunicipality.GroupBy(p => p.Domicile.DomicileData.ParishSecond).ToList();

                    visitedParishesLeading.AddRange(parishesLeading.Select(pl => pl.First().Domicile.Id));
                    visitedParishesSecond.AddRange(parishesSecond.Select(ps => ps.First().Domicile.Id));
                }
            }
        }

        private static TaxableValueHolder CalculateDomicileTaxableValue(IntermediateIncomeTaxPayerResult taxPayerResult, IncomeDomicile domicile, IncomeDomicileResult domicileResult, int year, IncomeDomicileRepartitionIncomeResult repartitionIncome)
        {
            // Each asset of the domicile is paired with the detail result that has the same Id.
            // Assets without a matching result are dropped.
            List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> assetDetails;
            if (domicile.IncomeDetails != null)
            {
                assetDetails = domicile.IncomeDetails.Assets
                    .Select(asset => new KeyValuePair<IncomeDetailAsset, DetailAssetsResult>(asset, domicileResult.DetailResult.AssetsResults.FirstOrDefault(r => r.Id == asset.Id)))
                    .Where(kvp => kvp.Value != null)
                    .ToList();
            }
            else
            {
                // With no IncomeDetails the asset list is empty, and IsActive below is false.
                assetDetails = new List<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>>();
            }

            var calculationState = new TaxPayerCalculationState
            {
                IsActive = domicile.IncomeDetails != null,
                DetailResult = domicileResult.DetailResult,
                DetailPurchaseResult = domicileResult.DetailResult != null ? domicileResult.DetailResult.PurchaseResult : null,
                TaxableValue = domicile.TaxableValues,
                AssetYear = year,
                DomicileYear = taxPayerResult.NumPersons,
                PeriodMonths = taxPayerResult.TaxPayerResult.ChildrenCount,
                AssetDetails = assetDetails,
                Canton = domicile.DomicileData.Canton,
                TaxPayer = taxPayerResult.TaxPayer,
                TaxPayerResult = taxPayerResult.TaxPayerResult,
                Domicile = domicile,
                DomicileResult = domicileResult,
                RepartitionIncomeResult = repartitionIncome
            };

            // The returned holder carries both the TaxableValueResult stored on the domicile
            // result and the data used later for the tax calculation.
            return new IncomeTaxableValueCalculator().CalculateIncomeTaxableValue(calculationState);
        }

        /// <summary>
        /// Overwrites InvestmentIncome on the TaxableValueResult of each domicile named in the
        /// wrapper's result. A null result from the wrapper changes nothing.
        /// </summary>
        private static void CalculateInvestmenIncomeAmount(IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, int year)
        {
            var investmentIncomeRepartition = TaxWrapper.Instance.CalculateInvestmentIncomePerDomicile(taxPayer, taxPayerResult, year);

            if (investmentIncomeRepartition != null)
            {
                foreach (var kvp in investmentIncomeRepartition)
                {
                    var kvp1 = kvp;
                    // Single throws unless exactly one domicile result, and exactly one domicile,
                    // has the key's Id.
                    var inComeDomResult = taxPayerResult.DomicileResults.Single(d => d.DomicileId == kvp1.Key);
                    var investmentIncome = taxPayer.Domiciles.Single(dom => dom.Id == inComeDomResult.DomicileId).TaxableValues.InvestmentIncome;
                    // With detail data, the entered investment income and the calculated
                    // per-domicile value both go to GetValueFromOverriddenOrDefaultValue. Without
                    // detail data, the entered value is used as is.
                    if (inComeDomResult.DetailResult != null)
                    {
                        inComeDomResult.TaxableValueResult.InvestmentIncome = Utilities.GetValueFromOverriddenOrDefaultValue<decimal>(investmentIncome, kvp.Value);
                    }
                    else
                    {
                        inComeDomResult.TaxableValueResult.InvestmentIncome = investmentIncome;
                    }
                }
            }
        }

        /// <summary>
        /// Aggregate taxpayer's domiciles values
        /// </summary>
        /// <param name="iaVariantResult"></param>
        /// <param name="variant">variant to aggregate</param>
        /// <returns></returns>
        private static Collection<IntermediateIncomeTaxPayerResult> AggregateVariant(IncomeVariantResult iaVariantResult, IncomeVariant variant)
        {
            #region ARGUMENT CONTROL

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            if (iaVariantResult == null)
            {
                throw new ArgumentNullException("variantResult");
            }

            #endregion


            // The collection always holds the leading taxpayer first, then the second taxpayer if
            // present. Calculate copies this order into TaxPayerResults.
            var taxPayerAggregation = new Collection<IntermediateIncomeTaxPayerResult>();

            var aggregationTaxPayerLeading = new IntermediateIncomeTaxPayerCalculator().BuildIntermediateResult(new FamilyIncomeTaxPayerInfo { Family = variant.Family, TaxPayer = variant.TaxPayerLeading, Year = variant.Year });

            IntermediateIncomeTaxPayerResult aggregationTaxPayerSecond = null;
            // The second taxpayer is aggregated only when the partnership marks them active.
            // Otherwise the result has a single entry.
            if (Common.CommonHelper.IsSecondTaxPayerActive(iaVariantResult.Partnership))
            {
                aggregationTaxPayerSecond = new IntermediateIncomeTaxPayerCalculator().BuildIntermediateResult(new FamilyIncomeTaxPayerInfo { Family = variant.Family, TaxPayer = variant.TaxPayerSecond, Year = variant.Year });
            }

            taxPayerAggregation.Add(aggregationTaxPayerLeading);
            if (aggregationTaxPayerSecond != null)
            {
                taxPayerAggregation.Add(aggregationTaxPayerSecond);
            }

            return taxPayerAggregation;
        }

        /// <summary>
        /// Builds one DomicileResultBuilder per intermediate taxpayer result. Each builder holds
        /// that result and its domicile and result pairs.
        /// </summary>
        private static Collection<DomicileResultBuilder> CalcDetailsWithoutRepartitionIncome(IncomeVariant variant, IncomeVariantResult iaVariantResult, IEnumerable<IntermediateIncomeTaxPayerResult> detailCalculations)
        {
            var ret = new Collection<DomicileResultBuilder>();
            var resultBuilder = new IncomeResultBuilder();

            foreach (var taxPayerDetailCalculations in detailCalculations)
            {
                var domiciles = resultBuilder.GetDomicileResults(variant, iaVariantResult, taxPayerDetailCalculations);
                // The domicile pairs are materialized once, unless they already form a list, so
                // the builder and the loop share the same items. Enumerating twice could otherwise
                // produce new result objects.
                IList<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> calculatedDomCalcDataLookup = domiciles as IList<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> ?? domiciles.ToList();
                foreach (var kvp in calculatedDomCalcDataLookup.ToList())
                {
                    // These are the same result objects the builder holds, so later changes made
                    // through the builder appear in the taxpayer's DomicileResults.
                    taxPayerDetailCalculations.TaxPayerResult.DomicileResults.Add(kvp.Value);
                }

                ret.Add(new DomicileResultBuilder(taxPayerDetailCalculations, calculatedDomCalcDataLookup));
            }

            return ret;
        }
    }
}
