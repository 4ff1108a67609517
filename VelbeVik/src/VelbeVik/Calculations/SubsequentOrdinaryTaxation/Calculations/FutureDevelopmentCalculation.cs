/*
 * Projects, for a household domiciled in Switzerland, tax at source against ordinary taxation for
 * each year after the tax year and before the permit C year, so the advantage of ordinary taxation
 * can be compared. Calculate first works out the permit C year and, for each person, the annual
 * gross wages, the thirteenth-month flag and the social-deduction share. It stops after filling
 * those when ordinary-tax or comparison input is missing. Otherwise it builds a reduced family
 * data object, a tax-at-source DTO and income/asset parameters once. GetFutureDevelopmentYears
 * then changes these same objects in place year by year as future events apply, so a change made
 * in one year carries into later years. Each year runs the whole-year tax-at-source calculation
 * and the injected income/asset calculator, and stores their difference minus trustee fees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelbeVik.Calculations.Common;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;
using GrossWagesAndSocialDeductionsResult = VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result.GrossWagesAndSocialDeductionsResult;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    ///     Calculation of the taxes for comparison to the future in a family data object without periods and future years.
    /// </summary>
    public class FutureDevelopmentCalculation : ICalculator<FutureDevelopmentParameter, FutureDevelopmentAndFutureYearsResult>
    {
        /// <summary>
        /// Upper bound on the number of projected years; Calculate clamps the span between the tax
        /// year and the permit C year to the range 0 to 10.
        /// </summary>
        private const int NumFutureYearsMax = 10;

        /// <summary>
        /// Monthly wages per year; GetNumMonths adds one when a thirteenth monthly wage is paid.
        /// </summary>
        private const int NumMonthsPerYear = 12;

        /// <summary>
        /// Social-deduction share used when it cannot be derived from positive gross wages and
        /// ordinary-tax employment income.
        /// </summary>
        private const decimal DefaultPercentageOfSocialDeductions = 0M;

        /// <summary>
        /// Lazily created shared instance wired to IncomeAssetCalculations.Instance;
        /// ExecutionAndPublication ensures only one instance is constructed even under concurrent
        /// first access.
        /// </summary>
        private static readonly Lazy<FutureDevelopmentCalculation> FutureDevelopmentCalculationImpl = new Lazy<FutureDevelopmentCalculation>(() => new FutureDevelopmentCalculation(IncomeAssetCalculations.Instance), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Calculator run once per projected year in CalculateValuesForPlaceOfTaxation to obtain
        /// the ordinary-tax income and asset result.
        /// </summary>
        private readonly ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalcs;

        /// <summary>
        /// Initializes a new instance of the <see cref="FutureDevelopmentCalculation"/> class.
        /// </summary>
        /// <param name="incomeAssetCalculations">The object for the calculation of income and assets for a tax place in one year</param>
        public FutureDevelopmentCalculation(ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations)
        {
            // Injected so the per-year ordinary-tax calculation can be replaced; the shared
            // Instance passes IncomeAssetCalculations.Instance.
            this.incomeAssetCalcs = incomeAssetCalculations;
        }

        /// <summary>
        /// Gets the default instance of the calculator
        /// </summary>
        public static FutureDevelopmentCalculation Instance { get => FutureDevelopmentCalculationImpl.Value; }

        /// <summary>
        /// Calculates the taxes for comparison to the future in a family data object without periods and future years.
        /// </summary>
        public FutureDevelopmentAndFutureYearsResult Calculate(FutureDevelopmentParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.FamilyData == null)
            {
                throw new InconsistentDataException(nameof(parameter.FamilyData) + " is null");
            }

            // Only households domiciled in Switzerland get a projection; for any other country the
            // method returns null rather than an empty result, so callers must handle null.
            if (parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                return null;
            }

            // The wage section is created up front, so FutureDevelopmentResult is set on every
            // non-null return, while YearResults stays unset when the method returns early.
            var result = new FutureDevelopmentAndFutureYearsResult { FutureDevelopmentResult = new FutureDevelopmentResult() };
            // Defaults to the tax year; it is replaced and reported only when comparison input
            // exists, which is also the only case that reaches the year loop.
            var permitCFromYear = parameter.TaxYear;
            if (parameter.ComparisonAndFutureDevelopment != null)
            {
                // An explicitly given permit C year takes precedence over the derived one.
                if (parameter.ComparisonAndFutureDevelopment.PermitCFromYear != null)
                {
                    permitCFromYear = parameter.ComparisonAndFutureDevelopment.PermitCFromYear.Value;
                }
                else
                {
                    // Otherwise the year is derived from the year of entering Switzerland and the
                    // country of origin, relative to the tax year.
                    var calculationParameter = new PermitCFromYearParameter
                    {
                        TaxYear = parameter.TaxYear,
                        YearOfEnteringSwitzerland = parameter.ComparisonAndFutureDevelopment.YearOfEnteringSwitzerland,
                        CountryOfOrigin = parameter.ComparisonAndFutureDevelopment.CountryOfOrigin
                    };
                    permitCFromYear = PermitCFromYearCalculation.Instance.Calculate(calculationParameter);
                }
                result.FutureDevelopmentResult.PermitCFromYear = permitCFromYear;
            }

            // The leading person's annual gross wages come from the first source that has a value:
            // the already computed tax-at-source result, then the comparison input wages, then the
            // ordinary-tax gainful employment amount.
            var annualGrossWagesLeading = parameter.YearResult?.TaxAtSourceResult?.TaxAtSourceLeadingResult?.GrossWagesYearly;
            if (annualGrossWagesLeading == null)
            {
                annualGrossWagesLeading = parameter.ComparisonAndFutureDevelopment?.WagesLeading?.GrossWagesYearly;
                if (annualGrossWagesLeading == null)
                {
                    annualGrossWagesLeading = parameter.OrdinaryTax?.OrdinaryTaxLeading?.GainfulEmployment;
                }
            }

            // With no source at all the wages count as zero, which leaves the social-deduction
            // share at the default and later gives a zero monthly wage.
            var annualGrossWagesLeadingNotNull = annualGrossWagesLeading ?? 0M;
            // The thirteenth-month flag follows the same order but has no ordinary-tax fallback; a
            // missing flag counts as false.
            var hasThirteenthMonthsWagesLeading = parameter.YearResult?.TaxAtSourceResult?.TaxAtSourceLeadingResult?.HasThirteenthMonthsWages;
            if (hasThirteenthMonthsWagesLeading == null)
            {
                hasThirteenthMonthsWagesLeading = parameter.ComparisonAndFutureDevelopment?.WagesLeading?.HasThirteenthMonthsWages;
            }

            var hasThirteenthMonthsWagesLeadingNotNull = hasThirteenthMonthsWagesLeading ?? false;
            decimal percentageOfSocialDeductionsLeading = DefaultPercentageOfSocialDeductions;
            // The share is derived only for positive gross wages, which also keeps the division
            // below from dividing by zero.
            if (annualGrossWagesLeadingNotNull > 0)
            {
                if (parameter.OrdinaryTax?.OrdinaryTaxLeading != null)
                {
                    if (parameter.OrdinaryTax.OrdinaryTaxLeading.GainfulEmployment >= 0)
                    {
                        // The share is the part of gross wages missing from the ordinary-tax
                        // employment income. For example, gross 100000 with employment income
                        // 88000 gives 1 - 0.88 = 0.12. When the gross wage itself fell back to
                        // that employment amount, the share is 0.
                        percentageOfSocialDeductionsLeading = 1M - (parameter.OrdinaryTax.OrdinaryTaxLeading.GainfulEmployment / annualGrossWagesLeadingNotNull);
                    }
                }
            }

            result.FutureDevelopmentResult.GrossWagesAndSocialDeductionsLeading = GetGrossWagesAndSocialDeductionsResult(annualGrossWagesLeadingNotNull, hasThirteenthMonthsWagesLeadingNotNull, percentageOfSocialDeductionsLeading);

            // Second-person values stay at zero, false and the default share unless the
            // partnership status applies; they are still passed on so later steps can leave the
            // second person out.
            bool isPartnership = CommonLogic.IsPartnershipStatus(parameter.FamilyData.Partnership);
            var annualGrossWagesSecondNotNull = 0M;
            var hasThirteenthMonthsWagesSecondNotNull = false;
            decimal percentageOfSocialDeductionsSecond = DefaultPercentageOfSocialDeductions;
            if (isPartnership)
            {
                // Same three-source fallback as for the leading person, using the second person's
                // fields.
                var annualGrossWagesSecond = parameter.YearResult?.TaxAtSourceResult?.TaxAtSourceSecondResult?.GrossWagesYearly;
                if (annualGrossWagesSecond == null)
                {
                    annualGrossWagesSecond = parameter.ComparisonAndFutureDevelopment?.WagesSecond?.GrossWagesYearly;
                    if (annualGrossWagesSecond == null)
                    {
                        annualGrossWagesSecond = parameter.OrdinaryTax?.OrdinaryTaxSecond?.GainfulEmployment;
                    }
                }

                annualGrossWagesSecondNotNull = annualGrossWagesSecond ?? 0M;
                var hasThirteenthMonthsWagesSecond = parameter.YearResult?.TaxAtSourceResult?.TaxAtSourceSecondResult?.HasThirteenthMonthsWages;
                if (hasThirteenthMonthsWagesSecond == null)
                {
                    hasThirteenthMonthsWagesSecond = parameter.ComparisonAndFutureDevelopment?.WagesSecond?.HasThirteenthMonthsWages;
                }

                hasThirteenthMonthsWagesSecondNotNull = hasThirteenthMonthsWagesSecond ?? false;
                if (annualGrossWagesSecondNotNull > 0)
                {
                    if (parameter.OrdinaryTax?.OrdinaryTaxSecond != null)
                    {
                        if (parameter.OrdinaryTax.OrdinaryTaxSecond.GainfulEmployment >= 0)
                        {
                            percentageOfSocialDeductionsSecond = 1M - (parameter.OrdinaryTax.OrdinaryTaxSecond.GainfulEmployment / annualGrossWagesSecondNotNull);
                        }
                    }
                }

                // The second person's wage section is set only for partnerships and stays unset
                // otherwise.
                result.FutureDevelopmentResult.GrossWagesAndSocialDeductionsSecond = GetGrossWagesAndSocialDeductionsResult(annualGrossWagesSecondNotNull, hasThirteenthMonthsWagesSecondNotNull, percentageOfSocialDeductionsSecond);
            }

            // Without ordinary-tax or comparison input, only the permit C year and the wage
            // sections are returned; no years are projected and no residence or family validation
            // runs.
            if (parameter.OrdinaryTax == null || parameter.ComparisonAndFutureDevelopment == null)
            {
                return result;
            }

            // The projection needs at least one residence place to pick the place of taxation
            // from.
            if (parameter.FamilyData.ResidencePlaces == null || !parameter.FamilyData.ResidencePlaces.Any())
            {
                throw new InconsistentDataException("No recidence places available for future development");
            }

            CommonLogic.ValidateFamilyData(parameter.FamilyData);

            // determine years
            int numFutureYears = permitCFromYear - 1 - parameter.TaxYear;
            // Projected years run from the year after the tax year up to the year before permit C.
            // For example, tax year Y with permit C from Y+6 gives 5 years, Y+1 through Y+5. The
            // count is capped at 10 and never negative.
            numFutureYears = Math.Min(numFutureYears, NumFutureYearsMax);
            numFutureYears = Math.Max(numFutureYears, 0);

            // partitioning of the family data for the future development
            int numChildren = 0;
            // The child count comes from the ordinary-tax input, not from the family data, and is
            // 0 when the list is null or empty.
            if (parameter.OrdinaryTax.Children != null && parameter.OrdinaryTax.Children.Any())
            {
                numChildren = parameter.OrdinaryTax.Children.Count();
            }

            // A new, reduced family data object is used, so the in-place changes during the
            // projection do not replace the caller's family data or its residence list.
            var familyData = GetFamilyDataForFutureDevelopment(parameter.TaxYear, parameter.FamilyData, numChildren, isPartnership);

            // The tax-at-source input is built once from annual gross wages; its monthly wages
            // change in later years only through employment events.
            var taxAtSource = GetTaxAtSourceDtoForFutureDevelopment(annualGrossWagesLeadingNotNull, hasThirteenthMonthsWagesLeadingNotNull, annualGrossWagesSecondNotNull, hasThirteenthMonthsWagesSecondNotNull, isPartnership);

            // Local function that splits each person's annual wages into monthly amounts, adds the
            // second person only for partnerships, and requests the annual but not the monthly tax
            // calculation.
            TaxAtSourceDto GetTaxAtSourceDtoForFutureDevelopment(decimal grossWagesLeading, bool thirteenthMonthsWagesLeading, decimal grossWagesSecond, bool thirteenthMonthsWagesSecond, bool withSecondPerson)
            {
                var taxAtSourceDto = new TaxAtSourceDto { TaxAtSourceLeading = new TaxAtSourcePersonDto() };
                SetGrossWagesMonthlyAndThirteenMonthWages(grossWagesLeading, thirteenthMonthsWagesLeading, taxAtSourceDto.TaxAtSourceLeading);
                if (withSecondPerson)
                {
                    taxAtSourceDto.TaxAtSourceSecond = new TaxAtSourcePersonDto();
                    SetGrossWagesMonthlyAndThirteenMonthWages(grossWagesSecond, thirteenthMonthsWagesSecond, taxAtSourceDto.TaxAtSourceSecond);
                }

                taxAtSourceDto.IsTaxCalculationRequired = true;
                taxAtSourceDto.IsTaxCalculationMonthlyRequired = false;
                return taxAtSourceDto;
            }

            // assignment of some parameters
            var taxYearForLookingUpTaxDataOrdinaryTaxes = HelperMethods.GetYearForLookingUpTaxDataOrdinaryTaxes(parameter.TaxYear);

            // Ordinary-tax parameters use the year mapped by
            // GetYearForLookingUpTaxDataOrdinaryTaxes for the tax data lookup, together with the
            // reduced family data and the caller's ordinary-tax input.
            var ordinaryTaxParameter = new OrdinaryTaxParameter
            {
                TaxYear = taxYearForLookingUpTaxDataOrdinaryTaxes,
                FamilyData = familyData,
                OrdinaryTaxData = parameter.OrdinaryTax
            };

            // Income and asset parameters are built once from the first residence place; every
            // projected year reuses and changes this same object, setting its Year before each
            // calculation.
            var incomeAssetCalculationParams = OrdinaryTaxMapper.BuildIncomeAssetParams(ordinaryTaxParameter, familyData.ResidencePlaces.First());

            // The tax year's ordinary-tax total income is the starting point that employment
            // events adjust year by year; it is 0 when that result has not been computed.
            var totalIncomesOrdinaryTax = parameter.YearResult?.OrdinaryTaxResult?.TotalIncomes ?? 0M;

            // calculate the years of future development
            var yearResults = GetFutureDevelopmentYears(parameter.TaxYear, familyData, taxAtSource, ordinaryTaxParameter.OrdinaryTaxData, incomeAssetCalculationParams, isPartnership, numFutureYears, percentageOfSocialDeductionsLeading, percentageOfSocialDeductionsSecond, totalIncomesOrdinaryTax, parameter.ComparisonAndFutureDevelopment);
            result.YearResults = yearResults;
            return result;
        }

        /// <summary>
        /// Packs the wage figures reported for one person: annual gross wages, thirteenth-month
        /// flag and social-deduction share.
        /// </summary>
        private static GrossWagesAndSocialDeductionsResult GetGrossWagesAndSocialDeductionsResult(decimal annualGrossWages, bool hasThirteenthMonthsWages, decimal socialDeductions)
        {
            return new GrossWagesAndSocialDeductionsResult { GrossWagesYearly = annualGrossWages, HasThirteenthMonthsWages = hasThirteenthMonthsWages, PercentageOfSocialDeductions = socialDeductions };
        }

        /// <summary>
        /// Runs the projection loop. familyData, taxAtSource, ordinaryTax and incomeAssetData are
        /// shared across iterations and changed in place, so an event in one year stays in effect
        /// for all later years unless a later event overrides it.
        /// </summary>
        private List<YearResult> GetFutureDevelopmentYears(int taxYear, FamilyDataDto familyData, TaxAtSourceDto taxAtSource, OrdinaryTaxDto ordinaryTax, IncomeAssetCalculationParams incomeAssetData, bool isPartnership, int numFutureYears, decimal percentageOfSocialDeductionsLeading, decimal percentageOfSocialDeductionsSecond, decimal totalIncomesOrdinaryTax, ComparisonAndFutureDevelopmentDto comparisonAndFutureDevelopment)
        {
            // Running total income carried from year to year; each year starts from the value the
            // previous year left.
            var totalIncomes = totalIncomesOrdinaryTax;

            var yearResults = new List<YearResult>();
            // Negative trustee fees count as 0, and the same fee is charged in every projected
            // year.
            var feesTrustee = Math.Max(0M, comparisonAndFutureDevelopment.FeesTrustee);
            // Iteration m projects year taxYear + m, for m from 1 to numFutureYears; with zero
            // years the list stays empty.
            for (var m = 1; m <= numFutureYears; m++)
            {
                var currentYear = taxYear + m;
                var yearResult = new YearResult { Year = currentYear };
                var futureEvents = new List<FutureEventDto>();
                // Only events dated exactly in the current year apply, so events dated outside the
                // projected range never take effect.
                if (comparisonAndFutureDevelopment.FutureEvents != null && comparisonAndFutureDevelopment.FutureEvents.Any())
                {
                    futureEvents = comparisonAndFutureDevelopment.FutureEvents.Where(x => x.Year == currentYear).ToList();
                }

                // Per-year carrier: events update the total income in it and may flag that the
                // projection ends in this year.
                var futureYearParameter = new FutureYearParameter { NewTotalIncomes = totalIncomes };

                // adjust family data, taxAtSource and ordinaryTax
                if (futureEvents.Any())
                {
                    AdjustFutureDataFirstPhase(currentYear, familyData, percentageOfSocialDeductionsLeading, percentageOfSocialDeductionsSecond, taxAtSource, ordinaryTax, incomeAssetData, futureEvents, isPartnership, futureYearParameter);
                }

                // Adopts the total income after events, so the adjusted value is also the starting
                // point for the next year.
                totalIncomes = futureYearParameter.NewTotalIncomes;
                // When an event ends the projection, the year is still added, but without tax
                // results, trustee fees or advantage.
                if (!futureYearParameter.DoesListEndAlreadyInThisYearWithoutTaxResults)
                {
                    // calculation of tax at source
                    familyData.ResidencePlaces.First().ValidFrom = new DateTime(currentYear, 1, 1);
                    // The residence is made valid from the first of January of the current year
                    // before each calculation, so it covers the whole projected year; this also
                    // resets a place set by a new domicile event.
                    CalculateTaxesWithholding(currentYear, familyData, taxAtSource, ordinaryTax, yearResult, isPartnership);

                    // calculation of place of taxation
                    familyData.ResidencePlaces.First().ValidFrom = new DateTime(currentYear, 1, 1);
                    CalculateValuesForPlaceOfTaxation(currentYear, ordinaryTax, incomeAssetData, yearResult, isPartnership, totalIncomes, familyData.ResidencePlaces.First());

                    // Advantage of ordinary taxation is tax at source minus ordinary tax minus
                    // trustee fees, e.g. 12000 - 9500 - 1000 = 1500; a negative value means tax at
                    // source is lower than ordinary tax plus fees.
                    yearResult.AdvantageOrdinaryTax = yearResult.TaxAtSourceResult.TaxesTotal - yearResult.OrdinaryTaxResult.TaxesTotal - feesTrustee;
                    yearResult.FeesTrustee = feesTrustee;
                }

                yearResults.Add(yearResult);
                // Stops after the ending year, so no later years are projected.
                if (futureYearParameter.DoesListEndAlreadyInThisYearWithoutTaxResults)
                {
                    break;
                }
            }

            return yearResults;
        }

        /// <summary>
        /// Number of monthly wages per year: 13 with a thirteenth monthly wage, otherwise 12.
        /// </summary>
        private static decimal GetNumMonths(bool hasThirteenthMonthsWages)
        {
            return hasThirteenthMonthsWages ? NumMonthsPerYear + 1 : NumMonthsPerYear;
        }

        /// <summary>
        /// Runs the ordinary-tax calculation for one year on the shared income and asset parameters
        /// and builds the year's ordinary-tax result for the given residence place.
        /// </summary>
        private void CalculateValuesForPlaceOfTaxation(int currentYear, OrdinaryTaxDto ordinaryTax, IncomeAssetCalculationParams incomeAssetData, YearResult yearResult, bool isPartnership, decimal totalIncomes, TaxPlaceDto residencePlace)
        {
            // Sets the lookup year on the shared parameters; the value stays on the object until
            // the next iteration overwrites it.
            var taxYear = HelperMethods.GetYearForLookingUpTaxDataOrdinaryTaxes(currentYear);
            incomeAssetData.Year = taxYear;

            var incomeAssetResult = incomeAssetCalcs.Calculate(incomeAssetData);
            // The municipality passed to the result mapper is looked up from the given residence
            // place, which after a new domicile event is the new place; the zip code is narrowed
            // to short.
            var cantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(taxYear, (short)residencePlace.ZipCity.ZipCode, residencePlace.ZipCity.City);

            yearResult.OrdinaryTaxResult = OrdinaryTaxMapper.BuildOrdinaryTaxResult(incomeAssetResult, ordinaryTax, isPartnership, cantonMunicipality);
            // Total income is overwritten with the running projected value instead of keeping what
            // the mapper set.
            yearResult.OrdinaryTaxResult.TotalIncomes = totalIncomes;
        }

        /// <summary>
        /// Computes whole-year tax at source for one projected year after setting each person's
        /// withholding tariff.
        /// </summary>
        private static void CalculateTaxesWithholding(int currentYear, FamilyDataDto familyData, TaxAtSourceDto taxAtSourceData, OrdinaryTaxDto ordinaryTax, YearResult yearResult, bool isPartnership)
        {
            // Both partners count as gainfully employed only in a partnership where both
            // tax-at-source entries exist with positive monthly wages; this flag feeds the tariff
            // choice.
            bool isGainfulEmployment = isPartnership && (taxAtSourceData.TaxAtSourceLeading != null && taxAtSourceData.TaxAtSourceSecond != null) && (taxAtSourceData.TaxAtSourceLeading.GrossWagesMonthly > 0M && taxAtSourceData.TaxAtSourceSecond.GrossWagesMonthly > 0M);
            var taxYearForLookingUpTaxTables = CommonLogic.GetYearForLookingUpTaxDataTaxesWithholding(currentYear);

            // The canton comes from the last residence place, looked up with the withholding-tax
            // lookup year rather than the ordinary-tax one.
            var canton = TaxCalculator.Default.GetCantonMunicipality(taxYearForLookingUpTaxTables, (short)familyData.ResidencePlaces.Last().ZipCity.ZipCode, familyData.ResidencePlaces.Last().ZipCity.City).Canton;

            // The tariff is recalculated every year from the current child count and employment
            // flag, so child events and wage events change it.
            taxAtSourceData.TaxAtSourceLeading.Tariff = CommonLogic.GetTaxesWithholdingTariff(taxYearForLookingUpTaxTables, familyData, isGainfulEmployment, canton, false, true, familyData.NumChildren);
            if (isPartnership)
            {
                // The second person's tariff is set only for partnerships, the only case in which
                // the second tax-at-source entry was created.
                taxAtSourceData.TaxAtSourceSecond.Tariff = CommonLogic.GetTaxesWithholdingTariff(taxYearForLookingUpTaxTables, familyData, isGainfulEmployment, canton, false, false, familyData.NumChildren);
            }

            // The parameter is marked as a future-development calculation and carries the
            // ordinary-tax input along with the shared family and tax-at-source data.
            var taxAtSourceParameter = new TaxAtSourceParameter
            {
                TaxYear = currentYear,
                FamilyData = familyData,
                TaxAtSourceData = taxAtSourceData,
                IsCalculationForFutureDevelopment = true,
                OrdinaryTaxData = ordinaryTax
            };

            // calculation of TaxAtSource for Whole Year for every individual year of future development
            yearResult.TaxAtSourceResult = TaxAtSourceForWholeYearCalculation.Instance.Calculate(taxAtSourceParameter);
        }

        /// <summary>
        /// Builds the reduced family data that the projection uses and changes: partnership, child
        /// count from the ordinary-tax input, domicile country, denominations and a single
        /// residence place.
        /// </summary>
        private static FamilyDataDto GetFamilyDataForFutureDevelopment(int taxYear, FamilyDataDto familyData, int numChildren, bool isPartnership)
        {
            // Determine TaxPlaceDto for future development
            var taxPlace = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(taxYear, familyData.ResidencePlaces).Last();
            var familyDataForFutureDevelopment = new FamilyDataDto()
            {
                Partnership = familyData.Partnership,
                NumChildren = numChildren,
                DomicileCountry = familyData.DomicileCountry,
                PersonLeading = new PersonDto()
                {
                    Denomination = familyData.PersonLeading.Denomination
                }
            };

            // The single residence place keeps the zip and city of the latest-dated place after
            // validation and ordering, and starts on the first of January of the tax year; the
            // loop later moves ValidFrom to each projected year.
            familyDataForFutureDevelopment.ResidencePlaces = new List<TaxPlaceDto>()
                    {
                        new TaxPlaceDto
                        {
                            ZipCity = taxPlace.ZipCity,
                            ValidFrom = new DateTime(taxYear, 1, 1)
                        }
                    };

            if (isPartnership)
            {
                // The second person's denomination is copied only for partnerships, so the source
                // family data must then have PersonSecond set.
                familyDataForFutureDevelopment.PersonSecond = new PersonDto()
                {
                    Denomination = familyData.PersonSecond.Denomination
                };
            }

            return familyDataForFutureDevelopment;
        }

        private static void SetGrossWagesMonthlyAndThirteenMonthWages(decimal annualGrossWages, bool hasThirteenthMonthsWages, TaxAtSourcePersonDto taxAtSourcePerson)
        {
            // Negative annual wages count as 0. For example, 78000 with a thirteenth wage gives
            // 78000 / 13 = 6000 per month, and 6500 without it.
            taxAtSourcePerson.GrossWagesMonthly = Math.Max(0M, annualGrossWages) / GetNumMonths(hasThirteenthMonthsWages);
            taxAtSourcePerson.HasThirteenthMonthsWages = hasThirteenthMonthsWages;
        }

        /// <summary>
        /// Applies each event of one year to the shared projection data in list order; a later
        /// event of the same type in the same year overwrites the earlier one's values.
        /// </summary>
        private static void AdjustFutureDataFirstPhase(int currentYear, FamilyDataDto familyData, decimal percentageOfSocialDeductionsLeading, decimal percentageOfSocialDeductionsSecond, TaxAtSourceDto taxAtSource, OrdinaryTaxDto ordinaryTax, IncomeAssetCalculationParams incomeAssetData, List<FutureEventDto> futureEvents, bool isPartnership, FutureYearParameter futureYearParameter)
        {
            foreach (FutureEventDto futureEventDto in futureEvents)
            {
                // Amounts are clamped at 0 when present; a missing amount leaves the matching
                // field unchanged.
                var doubleValuePrimaryPerson = futureEventDto.DecimalAmount.HasValue ? Math.Max(0.0M, futureEventDto.DecimalAmount.Value) : (decimal?)null;
                var doubleValueSecondPerson = futureEventDto.DecimalAmountSecondPerson.HasValue ? Math.Max(0.0M, futureEventDto.DecimalAmountSecondPerson.Value) : (decimal?)null;
                switch (futureEventDto.FutureEventType)
                {
                    case SubsequentOrdinaryTaxationFutureEventType.NewDomicile:
                        AdjustFutureDataNewDomicile(currentYear, familyData, incomeAssetData, futureEventDto);
                        break;

                    case SubsequentOrdinaryTaxationFutureEventType.InstructionCosts:

                        // Instruction costs
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            // The event amount replaces the previous value rather than adding to
                            // it; the second person's amount is used only for partnerships, which
                            // is the same pattern as the other per-person cases below.
                            incomeAssetData.PersonLeading.OtherOccupationalExpenses = doubleValuePrimaryPerson.Value;
                        }

                        if (isPartnership && doubleValueSecondPerson.HasValue)
                        {
                            incomeAssetData.PersonSecond.OtherOccupationalExpenses = doubleValueSecondPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.Divorce:
                    case SubsequentOrdinaryTaxationFutureEventType.Death:
                        // Divorce and death end the projection in this year; the remaining events
                        // of the year are still applied, but no taxes are calculated.
                        futureYearParameter.DoesListEndAlreadyInThisYearWithoutTaxResults = true;
                        break;

                    case SubsequentOrdinaryTaxationFutureEventType.DebtInterests:
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            // Debt interest is a household value, so only the primary amount is
                            // used.
                            incomeAssetData.DebtInterests = doubleValuePrimaryPerson.Value;
                        }

                        break;

                    case SubsequentOrdinaryTaxationFutureEventType.ChangeGainfulEmploymentAndPension:
                        // Changes wages for each person with an amount; this can adjust total
                        // income and can also end the projection.
                        SetGainfulEmploymentAndPensionFundContributions(percentageOfSocialDeductionsLeading, percentageOfSocialDeductionsSecond, taxAtSource, incomeAssetData, isPartnership, futureYearParameter, doubleValuePrimaryPerson, doubleValueSecondPerson);

                        break;

                    case SubsequentOrdinaryTaxationFutureEventType.ExistingMaintenanceContributions:
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            incomeAssetData.ExistingMaintenanceContributions = doubleValuePrimaryPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.Child:
                        // New children are added on top of the existing ones; the higher count
                        // also changes the withholding tariff in the same year.
                        AdjustFutureDataChildren(familyData, incomeAssetData, futureEventDto);
                        break;

                    case SubsequentOrdinaryTaxationFutureEventType.Pillar3aContributions:
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            incomeAssetData.PersonLeading.ThirdPillarContribution = doubleValuePrimaryPerson.Value;
                        }

                        if (isPartnership && doubleValueSecondPerson.HasValue)
                        {
                            incomeAssetData.PersonSecond.ThirdPillarContribution = doubleValueSecondPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.ProfessionalInstructionCosts:

                        // Additional instruction costs
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            incomeAssetData.PersonLeading.InstructionCosts = doubleValuePrimaryPerson.Value;
                        }

                        if (isPartnership && doubleValueSecondPerson.HasValue)
                        {
                            incomeAssetData.PersonSecond.InstructionCosts = doubleValueSecondPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.CommutingHomeWorkCosts:

                        // Commuting costs
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            incomeAssetData.PersonLeading.TravelCosts = doubleValuePrimaryPerson.Value;
                        }

                        if (isPartnership && doubleValueSecondPerson.HasValue)
                        {
                            incomeAssetData.PersonSecond.TravelCosts = doubleValueSecondPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.DisabilityInsurance:

                        // Invalidity insurance
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            incomeAssetData.PersonLeading.LobContributions = doubleValuePrimaryPerson.Value;
                        }

                        if (isPartnership && doubleValueSecondPerson.HasValue)
                        {
                            incomeAssetData.PersonSecond.LobContributions = doubleValueSecondPerson.Value;
                        }

                        break;
                    case SubsequentOrdinaryTaxationFutureEventType.OtherDeductions:
                        if (doubleValuePrimaryPerson.HasValue)
                        {
                            // The new value is the current amount minus the ordinary-tax
                            // children's external child-care deductions plus the event amount,
                            // e.g. 5000 - 3000 + 1500 = 3500; the current amount is whatever
                            // earlier years left on the shared parameters.
                            incomeAssetData.OtherDeductions = incomeAssetData.OtherDeductions - (ordinaryTax.Children?.Sum(x => x.DeductionExternalChildCare) ?? 0M) + doubleValuePrimaryPerson.Value;
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Routes a wage change to each person whose amount is present, and to the second person
        /// only in a partnership.
        /// </summary>
        private static void SetGainfulEmploymentAndPensionFundContributions(decimal percentageOfSocialDeductionsLeading, decimal percentageOfSocialDeductionsSecond, TaxAtSourceDto taxAtSource, IncomeAssetCalculationParams incomeAssetData, bool isPartnership, FutureYearParameter futureYearParameter, decimal? doubleValuePrimaryPerson, decimal? doubleValueSecondPerson)
        {
            if (doubleValuePrimaryPerson.HasValue)
            {
                AdjustGainfulEmploymentAndPension(percentageOfSocialDeductionsLeading, taxAtSource.TaxAtSourceLeading, incomeAssetData.PersonLeading, futureYearParameter, doubleValuePrimaryPerson.Value);
            }

            if (isPartnership && doubleValueSecondPerson.HasValue)
            {
                AdjustGainfulEmploymentAndPension(percentageOfSocialDeductionsSecond, taxAtSource.TaxAtSourceSecond, incomeAssetData.PersonSecond, futureYearParameter, doubleValueSecondPerson.Value);
            }
        }

        /// <summary>
        /// Applies one person's new annual gross wages to the monthly tax-at-source wage, to the
        /// net wages for ordinary tax, and to the running total income by the net difference.
        /// </summary>
        private static void AdjustGainfulEmploymentAndPension(decimal percentageOfSocialDeductions, TaxAtSourcePersonDto taxAtSourcePerson, IncomeAssetPersonDetails personIncomeAssetsDetails, FutureYearParameter futureYearParameter, decimal grossWagesYearly)
        {
            // The monthly wage uses the person's existing thirteenth-month flag; the amount has
            // already been clamped at 0 by the caller.
            taxAtSourcePerson.GrossWagesMonthly = grossWagesYearly / GetNumMonths(taxAtSourcePerson.HasThirteenthMonthsWages);
            // Net wages keep the social-deduction share from the tax year, e.g. 90000 gross at a
            // share of 0.12 gives 90000 * 0.88 = 79200.
            var netWages = grossWagesYearly * GetPercentageGrossWages(percentageOfSocialDeductions);
            // Total income changes by the net difference: for example, old net 70000 to new net
            // 79200 raises it by 9200.
            futureYearParameter.NewTotalIncomes = futureYearParameter.NewTotalIncomes - personIncomeAssetsDetails.NetWages + netWages;
            personIncomeAssetsDetails.NetWages = netWages;
            // Above the gross income limit for mandatory ordinary taxation, the projection ends in
            // this year without tax results.
            if (grossWagesYearly > TaxCalculator.GROSS_INCOME_LIMIT_FOR_MANDATORY_ORDINARY_TAXATION)
            {
                futureYearParameter.DoesListEndAlreadyInThisYearWithoutTaxResults = true;
            }
        }

        /// <summary>
        /// Share of gross wages left after social deductions, e.g. 1 - 0.12 = 0.88.
        /// </summary>
        private static decimal GetPercentageGrossWages(decimal percentageOfSocialDeductionsLeading)
        {
            return 1M - percentageOfSocialDeductionsLeading;
        }

        /// <summary>
        /// Moves the household to the event's place: the residence list is replaced by one place
        /// valid from the event year, and the ordinary-tax municipality is set.
        /// </summary>
        private static void AdjustFutureDataNewDomicile(int taxYear, FamilyDataDto basicData, IncomeAssetCalculationParams incomeAssetData, FutureEventDto futureEventDto)
        {
            if (futureEventDto.ZipCity == null)
            {
                throw new InconsistentDataException("New domicile: ZipCity null");
            }

            var residence = new List<TaxPlaceDto>() {
            new TaxPlaceDto
            {
                ValidFrom = new DateTime(futureEventDto.Year, 1, 1),
                ZipCity = futureEventDto.ZipCity
            }
            };
            basicData.ResidencePlaces = residence;
            // The municipality lookup uses the projected year directly, not the year mapped for
            // ordinary-tax data lookups.
            incomeAssetData.CantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(taxYear, (short)futureEventDto.ZipCity.ZipCode, futureEventDto.ZipCity.City);
        }

        private static void AdjustFutureDataChildren(FamilyDataDto familyData, IncomeAssetCalculationParams incomeAssetData, FutureEventDto futureEvent)
        {
            // At least one child is added: a missing, zero or negative count adds one, while for
            // example 2 adds two.
            int numNewChildren = futureEvent.IntAmount.HasValue && futureEvent.IntAmount.Value >= 1 ? futureEvent.IntAmount.Value : 1;
            familyData.NumChildren = familyData.NumChildren + numNewChildren;

            var newChildren = new List<Child>();
            for (var i = 0; i < numNewChildren; i++)
            {
                // Each new child is born on the first of January of the event year, with education
                // until age 18.
                var newChild = new Child
                {
                    DateOfBirth = new DateTime(futureEvent.Year, 1, 1),
                    EducationUntilAge = 18
                };
                newChildren.Add(newChild);
            }

            // New children are appended to the existing list, or become the list when none exists
            // yet.
            if (incomeAssetData.Children == null)
            {
                incomeAssetData.Children = newChildren;
            }
            else
            {
                incomeAssetData.Children.AddRange(newChildren);
            }
        }
    }
}
