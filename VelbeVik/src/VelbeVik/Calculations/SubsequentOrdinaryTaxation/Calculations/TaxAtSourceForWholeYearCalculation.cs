using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.Common;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// A class for calculations of taxation at source for a whole year.
    /// </summary>
    public class TaxAtSourceForWholeYearCalculation : ICalculator<TaxAtSourceParameter, TaxAtSourceResult>
    {

        #region Private constants

        /// <summary>
        /// The number of months of a year
        /// </summary>
        private const int NumMonthsPerYear = 12;

        /// <summary>
        /// The first month of a year
        /// </summary>
        private const int FirstMonthOfYear = 1;

        /// <summary>
        /// The last month of a year
        /// </summary>
        private const int LastMonthOfYear = 12;

        #endregion

        #region Private readonly fields

        /// <summary>
        /// A lazy singleton instance of TaxAtSourceForWholeYearCalculation
        /// </summary>
        private static readonly Lazy<TaxAtSourceForWholeYearCalculation> _instance = new Lazy<TaxAtSourceForWholeYearCalculation>(() => new TaxAtSourceForWholeYearCalculation());

        #endregion

        #region Private constructor for TaxAtSourceForWholeYearCalculation

        /// <summary>
        /// A private constructor for singleton
        /// </summary>
        private TaxAtSourceForWholeYearCalculation() { }

        #endregion

        #region Public static properties

        /// <summary>
        /// Singleton instance of TaxAtSourceForWholeYearCalculation
        /// </summary>
        public static TaxAtSourceForWholeYearCalculation Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Calculates the taxation at source for a whole year. 
        /// </summary>
        /// <param name="parameter">The needed parameter with input values for ordinary taxation calculation</param>
        /// <returns>The calculation result of type TaxAtSourceResult</returns>
        public TaxAtSourceResult Calculate(TaxAtSourceParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.FamilyData == null)
            {
                throw new InconsistentDataException("FamilyData is null");
            }

            if (parameter.TaxAtSourceData == null)
            {
                // If no tax-at-source data is given, there is no result at all, not an empty one.
                return null;
            }

            CommonLogic.ValidateFamilyData(parameter.FamilyData);

            // Table lookups use this derived year, which can differ from the tax year. Every later
            // lookup must use it, while period splitting uses parameter.TaxYear.
            int yearForTaxesWithholdingTaxData = CommonLogic.GetYearForLookingUpTaxDataTaxesWithholding(parameter.TaxYear);

            bool hasPartnership = CommonLogic.IsPartnershipStatus(parameter.FamilyData.Partnership);
            CommonLogic.ValidateWorkAndResidencePlaces(parameter.FamilyData, hasPartnership);

            var taxPlaces = new TaxPlaces();

            // In Switzerland, residence places drive the cantons and periods. Elsewhere, each
            // person's work places do.
            if (parameter.FamilyData.DomicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                var residencePlaces = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(parameter.TaxYear, parameter.FamilyData.ResidencePlaces);

                taxPlaces.ResidencePlaces = CommonLogic.GetRelevantTaxPlacesForTaxAtSourceAndOrderThemByDate(parameter.TaxYear, residencePlaces);
            }
            else
            {
                if (parameter.FamilyData.PersonLeading.WorkPlaces != null && parameter.FamilyData.PersonLeading.WorkPlaces.Any())
                {
                    var workPlacesLeading = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(parameter.TaxYear, parameter.FamilyData.PersonLeading.WorkPlaces);

                    taxPlaces.WorkPlacesLeading = CommonLogic.GetRelevantTaxPlacesForTaxAtSourceAndOrderThemByDate(parameter.TaxYear, workPlacesLeading);
                }

                if (hasPartnership)
                {
                    if (parameter.FamilyData.PersonSecond?.WorkPlaces != null && parameter.FamilyData.PersonSecond.WorkPlaces.Any())
                    {
                        var workPlacesSecond = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(parameter.TaxYear, parameter.FamilyData.PersonSecond.WorkPlaces);

                        taxPlaces.WorkPlacesSecond = CommonLogic.GetRelevantTaxPlacesForTaxAtSourceAndOrderThemByDate(parameter.TaxYear, workPlacesSecond);
                    }
                }
            }

            var result = new TaxAtSourceResult();

            if (parameter.TaxAtSourceData.IsTaxCalculationRequired)
            {
                bool hasLeadingPersonData = parameter.TaxAtSourceData.TaxAtSourceLeading != null;
                bool hasSecondPersonData = hasPartnership && parameter.TaxAtSourceData.TaxAtSourceSecond != null;

                if (!hasLeadingPersonData && !hasSecondPersonData)
                {
                    throw new InconsistentDataException("Tax at source calculation is required but there is no tax at source person data");
                }

                // Months are validated only in monthly mode, because only that mode reads
                // TaxAtSourceMonths.
                if (parameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired)
                {
                    if (hasLeadingPersonData)
                    {
                        CommonLogic.ValidateTaxAtSourceMonths(parameter.TaxAtSourceData.TaxAtSourceLeading.TaxAtSourceMonths);
                    }

                    if (hasSecondPersonData)
                    {
                        CommonLogic.ValidateTaxAtSourceMonths(parameter.TaxAtSourceData.TaxAtSourceSecond.TaxAtSourceMonths);
                    }
                }

                var taxPlaceCantons = GetTaxPlaceCantons(
                    yearForTaxesWithholdingTaxData, parameter.FamilyData.DomicileCountry, taxPlaces, hasLeadingPersonData, hasSecondPersonData);

                // This is true only when both persons have data and both monthly wages are above
                // zero. Negative values count as zero. The flag feeds the tariff lookup.
                bool grossWagesMonthlyGreaterThanZero = hasLeadingPersonData && hasSecondPersonData
                    && Math.Max(0, parameter.TaxAtSourceData.TaxAtSourceLeading.GrossWagesMonthly) > 0
                    && Math.Max(0, parameter.TaxAtSourceData.TaxAtSourceSecond.GrossWagesMonthly) > 0;

                var tariffs = GetTariffs(yearForTaxesWithholdingTaxData, parameter, taxPlaceCantons,
                    grossWagesMonthlyGreaterThanZero,
                    parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH,
                    hasLeadingPersonData, hasSecondPersonData);

                // This list is filled only for future-development calculations. Its dates split
                // the year into periods like a change of place.
                var futureChildrenCausedDatesOfBirth = GetFutureChildrenCausedDatesOfBirthCausedByMajorityOrEducation(parameter);

                // if there are children tax relevant dates or multiple residence or work places, then determine tax at source results in parts
                if (futureChildrenCausedDatesOfBirth.Any() ||
                    (parameter.FamilyData.DomicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH && taxPlaces.ResidencePlaces.Count > 1) ||
                    (parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH && hasLeadingPersonData && taxPlaces.WorkPlacesLeading != null && taxPlaces.WorkPlacesLeading.Count > 1) || 
                    (parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH && hasSecondPersonData && taxPlaces.WorkPlacesSecond != null && taxPlaces.WorkPlacesSecond.Count > 1))
                {
                    // calculate tax at source for a single person for a whole year in tax periods
                    if (hasLeadingPersonData)
                    {
                        var prioritizedTaxPlaces = GetPrioritizedTaxPlaces(parameter.FamilyData.DomicileCountry, taxPlaces.ResidencePlaces, taxPlaces.WorkPlacesLeading);
                        result.TaxAtSourceLeadingResult = GetTaxAtSourcePersonResult(yearForTaxesWithholdingTaxData, parameter, prioritizedTaxPlaces, 
                            grossWagesMonthlyGreaterThanZero, parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH, true,
                            hasSecondPersonData, futureChildrenCausedDatesOfBirth);
                    }

                    if (hasSecondPersonData)
                    {
                        var prioritizedTaxPlaces = GetPrioritizedTaxPlaces(parameter.FamilyData.DomicileCountry, taxPlaces.ResidencePlaces, taxPlaces.WorkPlacesSecond);
                        result.TaxAtSourceSecondResult = GetTaxAtSourcePersonResult(yearForTaxesWithholdingTaxData, parameter, prioritizedTaxPlaces, grossWagesMonthlyGreaterThanZero, parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH, false,
                            hasLeadingPersonData, futureChildrenCausedDatesOfBirth);
                    }
                }
                else
                {
                    if (hasLeadingPersonData)
                    {
                        // determine prioritized tariffs
                        var prioritizedTariffs = GetPrioritizedTariffs(yearForTaxesWithholdingTaxData, parameter, FirstMonthOfYear, LastMonthOfYear,
                            taxPlaceCantons.TaxPlaceCantonLeading, tariffs.TariffLeading, true, hasSecondPersonData);

                        // determine tax at source for leading person
                        result.TaxAtSourceLeadingResult = GetTaxAtSourcePersonResultForTaxPlaceCantonsAndTariffsForATaxYear(
                            parameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired, yearForTaxesWithholdingTaxData, parameter.TaxAtSourceData.TaxAtSourceLeading,
                            taxPlaceCantons.TaxPlaceCantonLeading, FirstMonthOfYear, LastMonthOfYear, prioritizedTariffs);
                    }

                    if (hasSecondPersonData)
                    {
                        // determine prioritized tariffs
                        var prioritizedTariffs = GetPrioritizedTariffs(yearForTaxesWithholdingTaxData, parameter, FirstMonthOfYear, LastMonthOfYear,
                            taxPlaceCantons.TaxPlaceCantonSecond, tariffs.TariffSecond, false, hasLeadingPersonData);

                        // determine tax at source for second person
                        result.TaxAtSourceSecondResult = GetTaxAtSourcePersonResultForTaxPlaceCantonsAndTariffsForATaxYear(
                            parameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired, yearForTaxesWithholdingTaxData, parameter.TaxAtSourceData.TaxAtSourceSecond,
                            taxPlaceCantons.TaxPlaceCantonSecond, FirstMonthOfYear, LastMonthOfYear, prioritizedTariffs);
                    }

                    // In aggregated mode, the single tariff is reported on the person result. In
                    // monthly mode, each month result carries its own tariff instead.
                    if (!parameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired)
                    {
                        if (hasLeadingPersonData)
                        {
                            result.TaxAtSourceLeadingResult.Tariff = tariffs.TariffLeading;
                        }

                        if (hasSecondPersonData)
                        {
                            result.TaxAtSourceSecondResult.Tariff = tariffs.TariffSecond;
                        }
                    }
                }
            }
            else
            {
                // When no calculation is required, the given amounts are taken as the taxes. The
                // person results exist even without an amount, leaving Taxes at its default.
                result.TaxAtSourceLeadingResult = new TaxAtSourcePersonResult();

                if (parameter.TaxAtSourceData.TaxAtSourceAmountLeading != null)
                {
                    result.TaxAtSourceLeadingResult.Taxes = parameter.TaxAtSourceData.TaxAtSourceAmountLeading.Value;
                }

                if (hasPartnership)
                {
                    result.TaxAtSourceSecondResult = new TaxAtSourcePersonResult();

                    if (parameter.TaxAtSourceData.TaxAtSourceAmountSecond != null)
                    {
                        result.TaxAtSourceSecondResult.Taxes = parameter.TaxAtSourceData.TaxAtSourceAmountSecond.Value;
                    }
                }
            }

            // The leading result can be null when the leading person has no data but the second
            // person does.
            if (result.TaxAtSourceLeadingResult != null)
            {
                result.TaxesTotal = result.TaxAtSourceLeadingResult.Taxes;
            }

            // The second person's taxes are added only when hasPartnership is set, even if a
            // second result exists.
            if (hasPartnership)
            {
                if (result.TaxAtSourceSecondResult != null)
                {
                    result.TaxesTotal += result.TaxAtSourceSecondResult.Taxes;
                }
            }

            return result;
        }

        #endregion

        #region Private methods

        #region GetFutureChildrenMatureOrEndEducationDates

        /// <summary>
        /// Gets the future children tax relevant dates caused by majority or end of education.
        /// </summary>
        /// <param name="parameter">The tax at source parameter</param>
        /// <returns>A list of future children tax relevant dates caused by majority or end of education</returns>
        private static List<DateTime> GetFutureChildrenCausedDatesOfBirthCausedByMajorityOrEducation(TaxAtSourceParameter parameter)
        {
            var futureChildrenDatesOfBirthCausedByMajorityOrEducation = new List<DateTime>();

            if (parameter.IsCalculationForFutureDevelopment)
            {
                if (parameter.OrdinaryTaxData == null)
                {
                    throw new InconsistentDataException("TaxAtSourceForWholeYearCalculation with IsCalculationForFutureDevelopment == true, but with needed OrdinaryTaxData == null");
                }

                if (parameter.OrdinaryTaxData.Children != null && parameter.OrdinaryTaxData.Children.Any())
                {
                    foreach (var child in parameter.OrdinaryTaxData.Children)
                    {
                        DateTime dateOfBirth = child.DateOfBirth;

                        DateTime futureMatureOrEndEducationDate = HelperMethods.GetTaxRelevantDatesOfChildCausedByMajorityOrEndOfEducation(dateOfBirth.Date, child.EducationUntilAge).Item1;

                        futureChildrenDatesOfBirthCausedByMajorityOrEducation.Add(futureMatureOrEndEducationDate.Date);
                    }
                }
            }

            return futureChildrenDatesOfBirthCausedByMajorityOrEducation;
        }

        #endregion

        #region GetPrioritizedTaxPlaces

        /// <summary>
        /// Gets the prioritized tax places, the residence places for Switzerland, otherwise the work places.
        /// </summary>
        /// <param name="domicileCountry">The domicile country</param>
        /// <param name="residencePlaces">The residence places</param>
        /// <param name="workPlaces">The work places</param>
        /// <returns>The prioritized tax places</returns>
        private static List<TaxPlaceDto> GetPrioritizedTaxPlaces(
            SubsequentOrdinaryTaxationDomicileCountryType domicileCountry, List<TaxPlaceDto> residencePlaces, List<TaxPlaceDto> workPlaces)
        {
            var prioritizedTaxPlaces = new List<TaxPlaceDto>();

            if (domicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                // In Switzerland, the residence places are returned as they are. An empty work
                // list for a foreign domicile is an error.
                prioritizedTaxPlaces = residencePlaces;
            }
            else
            {
                if (workPlaces != null && workPlaces.Any())
                {
                    prioritizedTaxPlaces = workPlaces;
                }
                else
                {
                    throw new InconsistentDataException("No residence places and no work places for person available");
                }
            }

            return prioritizedTaxPlaces;
        }

        #endregion

        #region GetTaxAtSourcePersonResult

        /// <summary>
        /// Gets the tax at source person result for a whole year.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxAtSourceParameter">The tax at source parameter</param>
        /// <param name="taxPlaces">The tax places</param>
        /// <param name="grossWagesMonthlyGreaterThanZero">A value indicating whether gross wages monthly is greater than zero or not</param>
        /// <param name="isForeignDomicileCountry">if set to <c>true</c> [is foreign domicile country].</param>
        /// <param name="isLeadingPerson">A value indicating whether it is a calculation for the leading person or not</param>
        /// <param name="hasOtherPersonData">A value indicating whether the other person has tax at source data</param>
        /// <param name="datesOfBirthChildrenCausedByMajorityOrEndOfEducation">The dates of birth of children caused by majority or end of education</param>
        private static TaxAtSourcePersonResult GetTaxAtSourcePersonResult(int yearForTaxesWithholdingTaxTableLookups,
            TaxAtSourceParameter taxAtSourceParameter, List<TaxPlaceDto> taxPlaces, bool grossWagesMonthlyGreaterThanZero, bool isForeignDomicileCountry, bool isLeadingPerson,
            bool hasOtherPersonData, List<DateTime> datesOfBirthChildrenCausedByMajorityOrEndOfEducation)
        {
            int fromTaxPlaceMonth = FirstMonthOfYear;

            var taxAtSourcePersonResult = new TaxAtSourcePersonResult();

            // The month list is created only in monthly mode. In aggregated mode it stays null,
            // and the AddRange below is skipped through the null-conditional call.
            if (taxAtSourceParameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired)
            {
                taxAtSourcePersonResult.TaxAtSourceMonthResults = new List<TaxAtSourceMonthResult>();
            }

            var taxPeriods = CommonLogic.GetListOfTaxPeriodsForTaxYear(taxAtSourceParameter.TaxYear, taxPlaces, datesOfBirthChildrenCausedByMajorityOrEndOfEducation);

            // Children whose majority or end-of-education date falls in a year before the tax year
            // are removed up front. Those whose date falls inside the year are removed period by
            // period in the loop below. For example, with 3 children, one dated last year and one
            // in June of this year, the count starts at 2 and drops to 1 from the period that
            // begins with the June date.
            var numChildren = taxAtSourceParameter.FamilyData.NumChildren -
                              datesOfBirthChildrenCausedByMajorityOrEndOfEducation.Where(n => n.Year < taxAtSourceParameter.TaxYear).ToList().Count;

            for (var taxPeriodIndex = 0; taxPeriodIndex < taxPeriods.Count; taxPeriodIndex++)
            {
                var validFrom = taxPeriods[taxPeriodIndex].ValidFrom;

                // A tax period beginning in December is covered by the previous tax period
                if (validFrom.Month == LastMonthOfYear)
                {
                    continue;
                }

                // Determine the toTaxPlaceMonth
                int toTaxPlaceMonth = LastMonthOfYear; // implicit end month of taxAtSourceParameter.TaxYear

                if (taxPeriodIndex < taxPeriods.Count - 1)
                {
                    // The month of the next tax period's validFrom still belongs to the current tax period
                    toTaxPlaceMonth = taxPeriods[taxPeriodIndex + 1].ValidFrom.Month;
                }

                // Determine the taxPlaceCanton by which name of the tax office can be determined
                var taxPlaceCanton = TaxCalculator.Default.GetCantonMunicipality(
                    yearForTaxesWithholdingTaxTableLookups, (short)taxPeriods[taxPeriodIndex].ZipCity.ZipCode, taxPeriods[taxPeriodIndex].ZipCity.City).Canton;

                // The count is reduced cumulatively, so each later period keeps the reductions of
                // the earlier ones and the tariff for that period reflects only the children still
                // counted.
                numChildren -= taxPeriods[taxPeriodIndex].NumberOfChildrenGettingMatureOrEndEducation;

                var tariff = CommonLogic.GetTaxesWithholdingTariff(yearForTaxesWithholdingTaxTableLookups, taxAtSourceParameter.FamilyData,
                    grossWagesMonthlyGreaterThanZero, taxPlaceCanton, isForeignDomicileCountry, isLeadingPerson, numChildren);

                var tariffs = GetPrioritizedTariffs(yearForTaxesWithholdingTaxTableLookups, taxAtSourceParameter, 
                    fromTaxPlaceMonth, toTaxPlaceMonth, taxPlaceCanton, tariff, isLeadingPerson, hasOtherPersonData);

                var taxAtSourcePersonResultTaxPlace = GetTaxAtSourcePersonResultForTaxPlaceCantonsAndTariffsForATaxYear(
                    taxAtSourceParameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired, yearForTaxesWithholdingTaxTableLookups, GetSpecificTaxAtSourcePersonDto(taxAtSourceParameter.TaxAtSourceData, isLeadingPerson), 
                    taxPlaceCanton, fromTaxPlaceMonth, toTaxPlaceMonth, tariffs);

                // This moves the start of the next period to the month after this one's end.
                // Periods therefore never overlap, and together they cover fromTaxPlaceMonth
                // through 12 without gaps.
                fromTaxPlaceMonth = toTaxPlaceMonth + 1;
                
                taxAtSourcePersonResult.Taxes += taxAtSourcePersonResultTaxPlace.Taxes;

                // Yearly gross and taxes are sums over the periods. A null gross counts as zero.
                taxAtSourcePersonResult.GrossWagesYearly = taxAtSourcePersonResult.GrossWagesYearly.GetValueOrDefault() + taxAtSourcePersonResultTaxPlace.GrossWagesYearly.GetValueOrDefault();

                taxAtSourcePersonResult.TaxAtSourceMonthResults?.AddRange(taxAtSourcePersonResultTaxPlace.TaxAtSourceMonthResults);
            }

            return taxAtSourcePersonResult;
        }

        #endregion

        #region GetTaxAtSourcePersonResultForTaxPlaceCantonsAndTariffsForATaxYear

        /// <summary>
        /// Gets the tax at source person result for tax place cantons and tariffs for a tax year.
        /// </summary>
        /// <param name="isTaxCalculationMonthlyRequired">if set to <c>true</c> [is tax calculation monthly required].</param>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxAtSourcePerson">The tax at source person</param>
        /// <param name="taxPlaceCanton">The tax place canton</param>
        /// <param name="fromTaxPlaceMonth">From tax place month</param>
        /// <param name="toTaxPlaceMonth">To tax place month</param>
        /// <param name="tariffs">The tariffs</param>
        private static TaxAtSourcePersonResult GetTaxAtSourcePersonResultForTaxPlaceCantonsAndTariffsForATaxYear(
            bool isTaxCalculationMonthlyRequired, int yearForTaxesWithholdingTaxTableLookups,
            TaxAtSourcePersonDto taxAtSourcePerson, string taxPlaceCanton, int fromTaxPlaceMonth,
            int toTaxPlaceMonth, List<string> tariffs)
        {
            bool hasAnnualTaxesWithholdingAdjustment = TaxCalculator.Default.TaxesWithholdingAnnualAdjustment(yearForTaxesWithholdingTaxTableLookups, taxPlaceCanton);

            // Both months are inclusive. For example, months 5 to 12 give 8 months.
            int numMonthsWithGrossWages = toTaxPlaceMonth - fromTaxPlaceMonth + 1;

            // Monthly mode uses one tariff per month. Aggregated mode uses only the first tariff,
            // because GetPrioritizedTariffs returns a single-element list when monthly calculation
            // is off.
            TaxAtSourcePersonResult taxAtSourcePersonResult = isTaxCalculationMonthlyRequired ? GetTaxAtSourcePersonResultMonths(
                yearForTaxesWithholdingTaxTableLookups, taxPlaceCanton, taxAtSourcePerson, fromTaxPlaceMonth,
                    numMonthsWithGrossWages, hasAnnualTaxesWithholdingAdjustment, tariffs) 
                        : GetTaxAtSourcePersonResultMonthsAggregated(yearForTaxesWithholdingTaxTableLookups,
                            taxPlaceCanton, taxAtSourcePerson, toTaxPlaceMonth, numMonthsWithGrossWages, 
                                hasAnnualTaxesWithholdingAdjustment, tariffs.First());

            return taxAtSourcePersonResult;
        }

        #endregion

        #region GetTaxAtSourcePersonResultMonthsAggregated

        /// <summary>
        /// Gets the tax at source person result monthly aggregated way.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxPlaceCanton">The tax place canton</param>
        /// <param name="taxAtSourcePerson">The tax at source person</param>
        /// <param name="toTaxPlaceMonth">To tax place month</param>
        /// <param name="numMonthsWithGrossWages">The number months with gross wages</param>
        /// <param name="hasAnnualTaxesWithholdingAdjustment">if set to <c>true</c> [has annual taxes withholding adjustment]</param>
        /// <param name="tariff">Tariff</param>
        private static TaxAtSourcePersonResult GetTaxAtSourcePersonResultMonthsAggregated(int yearForTaxesWithholdingTaxTableLookups, string taxPlaceCanton,
            TaxAtSourcePersonDto taxAtSourcePerson, int toTaxPlaceMonth, int numMonthsWithGrossWages, bool hasAnnualTaxesWithholdingAdjustment, string tariff)
        {
            var taxAtSourcePersonResult = new TaxAtSourcePersonResult()
            {
                HasThirteenthMonthsWages = taxAtSourcePerson.HasThirteenthMonthsWages
            };

            // Negative monthly wages are treated as zero, both for the tax lookup and for the
            // yearly gross.
            decimal grossWagesMonthlyMax = Math.Max(0, taxAtSourcePerson.GrossWagesMonthly);

            if (hasAnnualTaxesWithholdingAdjustment)
            {
                decimal grossWagesMonth = grossWagesMonthlyMax;

                // Thirteenth months wages are spread over the months with gross wages
                if (taxAtSourcePerson.HasThirteenthMonthsWages && toTaxPlaceMonth == 12)
                {
                    // With the annual adjustment, the thirteenth-month wage is spread evenly over
                    // the months of the period that ends in December. For example, 5000 a month
                    // over 12 months gives 5000 * 13 / 12 = 5416.67 per month, and each month is
                    // taxed on that amount.
                    grossWagesMonth *= numMonthsWithGrossWages + 1;

                    // A zero month count would make the division fail, so in that case the
                    // multiplied value is kept as it is.
                    if (numMonthsWithGrossWages != 0)
                    {
                        grossWagesMonth /= numMonthsWithGrossWages;
                    }
                }

                decimal taxesWithholding = TaxCalculator.Default.TaxesWithholding(yearForTaxesWithholdingTaxTableLookups,
                    taxPlaceCanton, tariff, grossWagesMonth);

                // Tax is computed on one representative month and multiplied by the number of
                // months, so a single rate applies to the whole period.
                taxAtSourcePersonResult.Taxes = taxesWithholding * numMonthsWithGrossWages;
            }
            else
            {
                decimal taxesWithholdingMonth = TaxCalculator.Default.TaxesWithholding(yearForTaxesWithholdingTaxTableLookups,
                    taxPlaceCanton, tariff, grossWagesMonthlyMax);

                // Without the annual adjustment, the thirteenth-month wage is not spread. December
                // is taxed on twice the monthly wage, and the other months are taxed on the plain
                // monthly wage.
                if (taxAtSourcePerson.HasThirteenthMonthsWages && toTaxPlaceMonth == 12)
                {
                    decimal taxesWithholdingDecember = TaxCalculator.Default.TaxesWithholding(yearForTaxesWithholdingTaxTableLookups,
                        taxPlaceCanton, tariff, grossWagesMonthlyMax * new decimal(2));

                    // For example, over 12 months this is 11 regular months plus one December at
                    // double wage. With a progressive table, this can give more tax than the
                    // spread variant above.
                    taxAtSourcePersonResult.Taxes = taxesWithholdingMonth * (numMonthsWithGrossWages - 1) + taxesWithholdingDecember;
                }
                else
                {
                    taxAtSourcePersonResult.Taxes = taxesWithholdingMonth * numMonthsWithGrossWages;
                }
            }

            taxAtSourcePersonResult.GrossWagesYearly = grossWagesMonthlyMax * numMonthsWithGrossWages;

            // The thirteenth-month wage adds one extra monthly wage to the yearly gross, but only
            // for the period that ends in December. For example, 5000 * 12 + 5000 = 65000.
            taxAtSourcePersonResult.GrossWagesYearly += taxAtSourcePerson.HasThirteenthMonthsWages && toTaxPlaceMonth == 12 ? grossWagesMonthlyMax : 0;

            return taxAtSourcePersonResult;
        }

        #endregion

        #region GetTaxAtSourcePersonResultMonths

        /// <summary>
        /// Gets the tax at source person result months.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxPlaceCanton">The tax place canton</param>
        /// <param name="taxAtSourcePerson">The tax at source person</param>
        /// <param name="fromTaxPlaceMonth">From tax place month</param>
        /// <param name="numMonthsWithGrossWages">The number months with gross wages</param>
        /// <param name="hasAnnualTaxesWithholdingAdjustment">if set to <c>true</c> [has annual taxes withholding adjustment]</param>
        /// <param name="tariffs">The tariffs</param>
        private static TaxAtSourcePersonResult GetTaxAtSourcePersonResultMonths(int yearForTaxesWithholdingTaxTableLookups,
            string taxPlaceCanton, TaxAtSourcePersonDto taxAtSourcePerson, int fromTaxPlaceMonth, int numMonthsWithGrossWages,
            bool hasAnnualTaxesWithholdingAdjustment, List<string> tariffs)
        {
            var taxAtSourcePersonResult = new TaxAtSourcePersonResult()
            {
                TaxAtSourceMonthResults = new List<TaxAtSourceMonthResult>()
            };

            for (var month = 0; month < numMonthsWithGrossWages; month++)
            {
                decimal grossWages;

                grossWages = GetCorrectedGrossWages(taxAtSourcePerson, fromTaxPlaceMonth + month);

                taxAtSourcePersonResult.TaxAtSourceMonthResults.Add(new TaxAtSourceMonthResult()
                {
                    Month = fromTaxPlaceMonth + month,
                    Tariff = tariffs[month],
                    GrossWages = grossWages
                });

                taxAtSourcePersonResult.GrossWagesYearly = taxAtSourcePersonResult.GrossWagesYearly.GetValueOrDefault() + grossWages;
            }

            List<decimal> avgGrossWagesMonthly = null;

            // Average is only necessary if hasAnnualTaxesWithholdingAdjustment is true
            if (hasAnnualTaxesWithholdingAdjustment)
            {
                // With the annual adjustment, each month is taxed on the average of its run of
                // consecutive months with wages, not on its own wage.
                avgGrossWagesMonthly = CalculateMonthlyAverageGrossWagesOverTaxYear(taxAtSourcePersonResult, fromTaxPlaceMonth, numMonthsWithGrossWages);
            }

            for (var monthIndex = 0; monthIndex < numMonthsWithGrossWages; monthIndex++)
            {
                decimal avgGrossWagesMonth;

                if (hasAnnualTaxesWithholdingAdjustment)
                {
                    // The averages list has one entry per month of the period, in the same order
                    // as TaxAtSourceMonthResults.
                    avgGrossWagesMonth = avgGrossWagesMonthly[monthIndex];
                }
                else
                {
                    // Without the adjustment, each month is taxed on its own corrected wage.
                    avgGrossWagesMonth = taxAtSourcePersonResult.TaxAtSourceMonthResults.FirstOrDefault(n => n.Month == fromTaxPlaceMonth + monthIndex).GrossWages;
                }

                // tariffs holds one entry per month, starting at fromTaxPlaceMonth, so index
                // monthIndex matches the same month as the result entry.
                decimal taxesWithholding = TaxCalculator.Default.TaxesWithholding(
                    yearForTaxesWithholdingTaxTableLookups, taxPlaceCanton, tariffs[monthIndex], avgGrossWagesMonth);

                // This writes the tax onto the result entry at the same index. That works because
                // the entries were added in month order by the first loop.
                taxAtSourcePersonResult.TaxAtSourceMonthResults[monthIndex].Taxes = taxesWithholding;

                taxAtSourcePersonResult.Taxes += taxesWithholding;
            }

            return taxAtSourcePersonResult;
        }

        #endregion

        #region GetCorrectedGrossWages

        /// <summary>
        /// Gets the corrected gross wages.
        /// </summary>
        /// <param name="taxAtSourcePerson">The corresponding tax at source person dto</param>
        /// <param name="month">The current month of tax relevance</param>
        /// <returns>Corrected gross wages</returns>
        private static decimal GetCorrectedGrossWages(TaxAtSourcePersonDto taxAtSourcePerson, int month)
        {
            // The entry is taken by position, with month 1 at index 0. This relies on
            // TaxAtSourceMonths holding the months in calendar order, one entry per month.
            decimal? grossWages = taxAtSourcePerson.TaxAtSourceMonths[month - 1].GrossWages;

            // If grossWages == null, then grossWagesMonthly of the tax at source person is taken
            if (grossWages == null)
            {
                // If hasThirteenthMonthsWages == true, grossWages will be doubled during December
                decimal calculatedGrossWagesMonthly = taxAtSourcePerson.GrossWagesMonthly;

                // A missing monthly value falls back to the person's monthly wage. In December,
                // with a thirteenth-month wage, that fallback is doubled. An explicitly given
                // December value is used as it is.
                if (taxAtSourcePerson.HasThirteenthMonthsWages && month == 12)
                {
                    calculatedGrossWagesMonthly *= new decimal(2);
                }

                grossWages = calculatedGrossWagesMonthly;
            }

            // Negative wages, whether given or derived, are clamped to zero. Zero-wage months then
            // act as breaks in the averaging below.
            grossWages = Math.Max(0, grossWages.Value);

            return grossWages.Value;
        }

        #endregion

        #region CalculateMonthlyAverageGrossWagesOverTaxYear

        /// <summary>
        /// Calculates the monthly average gross wages over tax year.
        /// </summary>
        /// <param name="taxAtSourcePersonResult">The tax at source person result</param>
        /// <param name="fromTaxPlaceMonth">From tax place month</param>
        /// <param name="numMonths">The number of months</param>
        /// <returns>List of average gross wages of type decimal</returns>
        private static List<decimal> CalculateMonthlyAverageGrossWagesOverTaxYear(TaxAtSourcePersonResult taxAtSourcePersonResult, int fromTaxPlaceMonth, int numMonths)
        {
            List<decimal> avgGrossWagesMonthlyAll = new List<decimal>();

            int monthIndex = 0;

            while (monthIndex < numMonths)
            {
                // Months are looked up by calendar month, offset from fromTaxPlaceMonth. Each
                // month of the period has an entry from the first loop in
                // GetTaxAtSourcePersonResultMonths.
                var grossWagesMonthlyCurrent = taxAtSourcePersonResult.TaxAtSourceMonthResults.FirstOrDefault(n => n.Month == fromTaxPlaceMonth + monthIndex).GrossWages;

                // A month without wages gets an average of zero and splits the surrounding months
                // into separate runs.
                if (grossWagesMonthlyCurrent == 0)
                {
                    avgGrossWagesMonthlyAll.Add(0);

                    monthIndex++;

                    continue;
                }

                // The average is built over the following months until a month without gross wages
                decimal avgGrossWagesMonthly = grossWagesMonthlyCurrent;
                bool loop = true;
                int monthsCountCurrent = 1;

                // This extends the run until a zero month or the end of the period. For example,
                // wages 4000, 5000, 0, 6000 give averages 4500, 4500, 0, 6000.
                while (loop && monthIndex + monthsCountCurrent < numMonths)
                {
                    var grossWagesMonthly = taxAtSourcePersonResult.TaxAtSourceMonthResults.FirstOrDefault(n => n.Month == fromTaxPlaceMonth + monthIndex + monthsCountCurrent).GrossWages;

                    if (grossWagesMonthly == 0)
                    {
                        loop = false;
                    }
                    else
                    {
                        avgGrossWagesMonthly += grossWagesMonthly;

                        monthsCountCurrent++;
                    }
                }

                // monthsCountCurrent is at least 1 here, so the division is defined.
                avgGrossWagesMonthly /= monthsCountCurrent;

                monthIndex += monthsCountCurrent;

                // Every month of the run gets the same average, so the list length always equals
                // numMonths.
                for (int monthsCount = 0; monthsCount < monthsCountCurrent; monthsCount++)
                {
                    avgGrossWagesMonthlyAll.Add(avgGrossWagesMonthly);
                }
            }

            return avgGrossWagesMonthlyAll;
        }

        #endregion

        #region GetTaxPlaceCantons

        /// <summary>
        /// Gets the tax place cantons.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="domicileCountry">The domicile country</param>
        /// <param name="taxPlaces">The tax places</param>
        /// <param name="hasLeadingPersonData">if set to <c>true</c> [has leading person data].</param>
        /// <param name="hasSecondPersonData">if set to <c>true</c> [has a second person or partnership data]</param>
        private static TaxPlaceCantons GetTaxPlaceCantons(
            int yearForTaxesWithholdingTaxTableLookups,
            SubsequentOrdinaryTaxationDomicileCountryType domicileCountry, TaxPlaces taxPlaces, bool hasLeadingPersonData, bool hasSecondPersonData)
        {
            var taxPlaceCantons = new TaxPlaceCantons();

            if (domicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                // In Switzerland, both persons share the canton of the first residence place,
                // which is the earliest because the places are ordered by date.
                var canton = TaxCalculator.Default.GetCantonMunicipality(
                    yearForTaxesWithholdingTaxTableLookups, (short)taxPlaces.ResidencePlaces.First().ZipCity.ZipCode, taxPlaces.ResidencePlaces.First().ZipCity.City).Canton;

                if (hasLeadingPersonData)
                {
                    taxPlaceCantons.TaxPlaceCantonLeading = canton;
                }

                if (hasSecondPersonData)
                {
                    taxPlaceCantons.TaxPlaceCantonSecond = canton;
                }
            }
            else
            {
                if (hasLeadingPersonData)
                {
                    // For a foreign domicile, each person's canton comes from that person's first
                    // work place. A missing work place or ZipCity is an error rather than a
                    // default.
                    if (taxPlaces.WorkPlacesLeading != null && taxPlaces.WorkPlacesLeading.Any() && taxPlaces.WorkPlacesLeading.First().ZipCity != null)
                    {
                        taxPlaceCantons.TaxPlaceCantonLeading = TaxCalculator.Default.GetCantonMunicipality(yearForTaxesWithholdingTaxTableLookups,
                            (short)taxPlaces.WorkPlacesLeading.First().ZipCity.ZipCode,
                            taxPlaces.WorkPlacesLeading.First().ZipCity.City).Canton;
                    }
                    else
                    {
                        throw new InconsistentDataException("No residence place and no work place available or ZipCity null for leading person");
                    }
                }

                if (hasSecondPersonData)
                {
                    if (taxPlaces.WorkPlacesSecond != null && taxPlaces.WorkPlacesSecond.Any() && taxPlaces.WorkPlacesSecond.First().ZipCity != null)
                    {
                        taxPlaceCantons.TaxPlaceCantonSecond = TaxCalculator.Default.GetCantonMunicipality(
                            yearForTaxesWithholdingTaxTableLookups, (short)taxPlaces.WorkPlacesSecond.First().ZipCity.ZipCode,
                                taxPlaces.WorkPlacesSecond.First().ZipCity.City).Canton;
                    }
                    else
                    {
                        throw new InconsistentDataException("No residence place and no work place available or ZipCity null for second person");
                    }
                }
            }

            return taxPlaceCantons;
        }

        #endregion

        #region GetTariffs

        /// <summary>
        /// Gets the tariffs.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxAtSourceParameter">The tax at source parameter containing all input data</param>
        /// <param name="taxPlaceCantons">The tax place cantons</param>
        /// <param name="grossWagesMonthlyGreaterThanZero">A value indicating whether gross wages monthly is greater than zero or not</param>
        /// <param name="isForeignDomicileCountry">A value indicating whether the domicile country is foreign or not</param>
        /// <param name="hasLeadingPersonData">A value indicating whether has the tax at source leading person data</param>
        /// <param name="hasSecondPersonData">A value indicating whether has the tax at source second person data</param>
        private static Tariffs GetTariffs(
            int yearForTaxesWithholdingTaxTableLookups, TaxAtSourceParameter taxAtSourceParameter,
            TaxPlaceCantons taxPlaceCantons, bool grossWagesMonthlyGreaterThanZero, bool isForeignDomicileCountry,
            bool hasLeadingPersonData, bool hasSecondPersonData)
        {
            var tariffs = new Tariffs();

            if (hasLeadingPersonData)
            {
                // A tariff given in the input takes precedence over the derived one. The derived
                // one uses the full child count and the canton of the first tax place.
                tariffs.TariffLeading = taxAtSourceParameter.TaxAtSourceData.TaxAtSourceLeading.Tariff ?? 
                    CommonLogic.GetTaxesWithholdingTariff(
                        yearForTaxesWithholdingTaxTableLookups, 
                        taxAtSourceParameter.FamilyData, 
                        grossWagesMonthlyGreaterThanZero, 
                        taxPlaceCantons.TaxPlaceCantonLeading, 
                        isForeignDomicileCountry, 
                        true, 
                        taxAtSourceParameter.FamilyData.NumChildren);
            }

            if (hasSecondPersonData)
            {
                var trariffSecond = taxAtSourceParameter.TaxAtSourceData.TaxAtSourceSecond.Tariff;

                tariffs.TariffSecond = trariffSecond != null ? trariffSecond : CommonLogic.GetTaxesWithholdingTariff(yearForTaxesWithholdingTaxTableLookups, taxAtSourceParameter.FamilyData,
                    grossWagesMonthlyGreaterThanZero, taxPlaceCantons.TaxPlaceCantonSecond, isForeignDomicileCountry, false, taxAtSourceParameter.FamilyData.NumChildren);
            }

            return tariffs;
        }

        #endregion

        #region GetPrioritizedTariffs

        /// <summary>
        /// Gets the prioritized tariffs.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxAtSourceParameter">The tax at source parameter</param>
        /// <param name="fromTaxPlaceMonth">From tax place month</param>
        /// <param name="toTaxPlaceMonth">To tax place month</param>
        /// <param name="taxPlaceCanton">The tax place canton</param>
        /// <param name="tariffLeadingOrParnterAtSource">The tariff leading or partner at source</param>
        /// <param name="isLeadingPerson">A value indicating whether the calculation is for the leading person or not</param>
        /// <param name="hasOtherPersonData">A value indicating whether the other person has tax relevant data</param>
        private static List<string> GetPrioritizedTariffs(
           int yearForTaxesWithholdingTaxTableLookups, TaxAtSourceParameter taxAtSourceParameter,
           int fromTaxPlaceMonth, int toTaxPlaceMonth, string taxPlaceCanton, string tariffLeadingOrParnterAtSource,
           bool isLeadingPerson, bool hasOtherPersonData)
        {
            List<string> prioritizedTariffs;

            if (taxAtSourceParameter.TaxAtSourceData.IsTaxCalculationMonthlyRequired)
            {
                prioritizedTariffs = new List<string>();

                // This produces one tariff per month, inclusive of both ends, matching
                // numMonthsWithGrossWages.
                for (int month = fromTaxPlaceMonth; month <= toTaxPlaceMonth; month++)
                {
                    prioritizedTariffs.Add(GetPrioritizedTariff(
                        yearForTaxesWithholdingTaxTableLookups, taxAtSourceParameter, taxPlaceCanton, month, isLeadingPerson, hasOtherPersonData));
                }
            }
            else
            {
                // Aggregated mode uses the precomputed tariff for the whole range.
                prioritizedTariffs = new List<string>() { tariffLeadingOrParnterAtSource };
            }

            return prioritizedTariffs;
        }

        #endregion

        #region GetPrioritizedTariff

        /// <summary>
        /// Gets the prioritized tariff of a month.
        /// </summary>
        /// <param name="yearForTaxesWithholdingTaxTableLookups">The year for taxes withholding tax table lookups</param>
        /// <param name="taxAtSourceParameter">The tax at source parameter</param>
        /// <param name="taxPlaceCanton">The tax place canton</param>
        /// <param name="month">The month</param>
        /// <param name="isLeadingPerson">A value indicating whether the tax at source tariff is calculated for the leading person or second/partner person</param>
        /// <param name="hasOtherPersonData">A value indicating whether the other person has tax relevant data</param>
        private static string GetPrioritizedTariff(
            int yearForTaxesWithholdingTaxTableLookups, TaxAtSourceParameter taxAtSourceParameter,
            string taxPlaceCanton, int month, bool isLeadingPerson, bool hasOtherPersonData)
        {
            // The month's own tariff takes precedence. This needs an entry for every month of the
            // period, because the result of FirstOrDefault is dereferenced directly.
            string prioritizedTariff = GetSpecificTaxAtSourcePersonDto(taxAtSourceParameter.TaxAtSourceData, isLeadingPerson)
                .TaxAtSourceMonths.FirstOrDefault(n => n.Month == month).Tariff;
            
            if (prioritizedTariff == null)
            {
                // If the other person has no data, the both-earning flag stays false for this
                // month.
                var grossWagesMonthlyGreaterThanZero = false;

                if (hasOtherPersonData)
                {
                    // This checks both persons' corrected wages for the same month, so the tariff
                    // can differ from month to month when one partner has a month without wages.
                    grossWagesMonthlyGreaterThanZero = GetCorrectedGrossWages(taxAtSourceParameter.TaxAtSourceData.TaxAtSourceLeading, month) > 0
                        && GetCorrectedGrossWages(taxAtSourceParameter.TaxAtSourceData.TaxAtSourceSecond, month) > 0;
                }

                var isForeignDomicileCountry = taxAtSourceParameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH;

                // Unlike the period loop, this lookup uses the full child count from the family
                // data, not the count reduced by majority or end-of-education dates.
                prioritizedTariff = CommonLogic.GetTaxesWithholdingTariff(yearForTaxesWithholdingTaxTableLookups,
                    taxAtSourceParameter.FamilyData, grossWagesMonthlyGreaterThanZero, taxPlaceCanton,
                        isForeignDomicileCountry, isLeadingPerson, taxAtSourceParameter.FamilyData.NumChildren);
            }

            return prioritizedTariff;
        }

        #endregion

        #region GetSpecificTaxAtSourcePersonDto

        /// <summary>
        /// Gets the prioritized tax at source person dto.
        /// </summary>
        /// <param name="taxAtSourceData">The tax at source</param>
        /// <param name="isLeadingPerson">A value indicating whether the calculation ist for the leading person or not</param>
        /// <returns>The prioritized TaxAtSourcePersonDto</returns>
        private static TaxAtSourcePersonDto GetSpecificTaxAtSourcePersonDto(TaxAtSourceDto taxAtSourceData, bool isLeadingPerson)
        {
            return isLeadingPerson ? taxAtSourceData.TaxAtSourceLeading : taxAtSourceData.TaxAtSourceSecond;
        }

        #endregion

        #region GetOppositeTaxAtSourcePersonDto

        /// <summary>
        /// Gets the opposite tax at source person dto.
        /// </summary>
        /// <param name="taxAtSourceData">The tax at source</param>
        /// <param name="isLeadingPerson">A value indicating whether the calculation for leading person or second person is desired. True for leading person, False for second person</param>
        /// <returns>The opposite TaxAtSourcePersonDto</returns>
        private static TaxAtSourcePersonDto GetOppositeTaxAtSourcePersonDto(TaxAtSourceDto taxAtSourceData, bool isLeadingPerson)
        {
            return isLeadingPerson ? taxAtSourceData.TaxAtSourceSecond : taxAtSourceData.TaxAtSourceLeading;
        }

        #endregion
        #endregion
    }
}
