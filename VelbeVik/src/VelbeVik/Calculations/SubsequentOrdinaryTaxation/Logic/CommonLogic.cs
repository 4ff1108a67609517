using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic
{
    /// <summary>
    /// Common stuff needed for the next year taxation calculation to simplify caller code
    /// </summary>
    public static class CommonLogic
    {
        private const int NumberOfMonthsInYear = 12;

        /// <summary>
        /// Get the year for looking up tax data
        /// If year for looking up tax data is out of range of available years the year will be trimmed to a year inside valid range
        /// </summary>
        /// <param name="taxYear"></param>
        /// <returns></returns>
        public static int GetYearForLookingUpTaxDataTaxesWithholding(int taxYear)
        {
            // Min and Max throw InvalidOperationException when no years are available.
            var availableYearsTaxesWithholding = TaxCalculator.Default.GetAvailableYearsTaxesWithholding();
            var result = taxYear;
            var minAvailableYearsTaxesWithholding = availableYearsTaxesWithholding.Min();
            // Years outside the available range are clamped to the nearest edge. With 2021..2024
            // available, 2019 becomes 2021 and 2030 becomes 2024.
            if (result < minAvailableYearsTaxesWithholding)
            {
                result = minAvailableYearsTaxesWithholding;
            }
            var maxAvailableYearsTaxesWithholding = availableYearsTaxesWithholding.Max();
            if (result > maxAvailableYearsTaxesWithholding)
            {
                result = maxAvailableYearsTaxesWithholding;
            }

            return result;
        }

        internal static bool IsPartnershipStatus(EnmPartnership partnership)
        {
            // True only for M or R.
            return partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership;
        }

        internal static void ValidateFamilyData(FamilyDataDto familyData)
        {
            if (familyData.PersonLeading == null)
            {
                throw new InconsistentDataException("No leading person available");
            }

            // A second person is required only when IsPartnershipStatus returns true. For all other
            // values the check ends here.
            if (!IsPartnershipStatus(familyData.Partnership))
            {
                return;
            }

            if (familyData.PersonSecond == null)
            {
                throw new InconsistentDataException("Married or registered partnership but no second person available");
            }
        }

        internal static int ClampTaxYearToMinimum(int taxYear)
        {
            var result = taxYear;
            // Years before 2021 are raised to 2021, for example 2019 gives 2021. Later years are
            // returned unchanged.
            if (taxYear < TaxCalculator.MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION)
            {
                // actually "2021" because employment tax is only done by ELM from 2021 on
                result = TaxCalculator.MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION;
            }

            return result;
        }

        internal static void ValidateZipCode(ZipCityDto zipCityDto)
        {
            // Zero and negative codes are rejected. Upper bounds are not checked here.
            if (zipCityDto.ZipCode <= 0)
            {
                throw new InconsistentDataException($"Zip invalid: {zipCityDto.ZipCode}");
            }
        }

        internal static void ValidateTaxAtSourceMonths(List<TaxAtSourceMonthDto> taxAtSourceMonthDtoList)
        {
            if (taxAtSourceMonthDtoList is null)
            {
                throw new InconsistentDataException("TaxAtSourceMonthDtoList is null");
            }

            if (taxAtSourceMonthDtoList.Count != NumberOfMonthsInYear)
            {
                throw new InconsistentDataException("TaxAtSourceMonthDtoList does not have 12 entries");
            }

            // The list must be in calendar order. Index 0 must hold month 1 and index 11 must hold
            // month 12.
            for (var i = 0; i < NumberOfMonthsInYear; i++)
            {
                if (taxAtSourceMonthDtoList[i].Month != i + 1)
                {
                    throw new InconsistentDataException($"Month {taxAtSourceMonthDtoList[i].Month} should be {i + 1}");
                }
            }
        }

        internal static void ValidateWorkAndResidencePlaces(FamilyDataDto familyData, bool noWorkPlacePersonRequired)
        {
            // Residence places are required only for CH. Any other domicile country must supply a
            // work place instead.
            if (familyData.DomicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                if (familyData.ResidencePlaces == null || !familyData.ResidencePlaces.Any())
                {
                    throw new InconsistentDataException("No residence place place available");
                }
            }

            if (familyData.DomicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                return;
            }

            var workPlacesPersonLeadingAllAvailable = familyData.PersonLeading.WorkPlaces != null &&
                                                      familyData.PersonLeading.WorkPlaces.Any();
            // PersonSecond is read only when noWorkPlacePersonRequired is set. Otherwise a missing
            // second person is never touched.
            var workPlacesPersonSecondAllAvailable = noWorkPlacePersonRequired && familyData.PersonSecond.WorkPlaces != null && familyData.PersonSecond.WorkPlaces.Any();

            // One person with at least one work place is enough to pass.
            if (workPlacesPersonLeadingAllAvailable || workPlacesPersonSecondAllAvailable)
            {
                return;
            }

            throw new InconsistentDataException("No work place available");
        }

        /// <summary>
        /// Validate the tax places and order them by date
        /// </summary>
        /// <param name="taxYear"></param>
        /// <param name="taxPlaces"></param>
        /// <returns></returns>
        /// <exception cref="InconsistentDataException"></exception>
        public static List<TaxPlaceDto> ValidateAndCorrectTaxPlacesAndOrderThemByDate(int taxYear, List<TaxPlaceDto> taxPlaces)
        {
            // Each ValidFrom is rewritten in place so that its year becomes taxYear and only month
            // and day are kept. Callers therefore see their own list changed. A 29 February date
            // becomes 28 February when taxYear is not a leap year, because DateTime cannot hold that date.
            foreach (var taxPlace in taxPlaces)
            {
                // anything between 2017 and the taxYear is considered as "resident" (inside the year)
                // ordinary taxation uses the year that will be processed by "tax at source" app
                // however, it suffices if anything is after 2017 (because result of zip/municipality lookup will be the same)

                // correct validFrom inside taxYear
                taxPlace.ValidFrom = new DateTime(taxYear, taxPlace.ValidFrom.Month,
                    Math.Min(taxPlace.ValidFrom.Day, DateTime.DaysInMonth(taxYear, taxPlace.ValidFrom.Month)));

                if (taxPlace.ZipCity == null)
                {
                    throw new InconsistentDataException("ZipCity is null");
                }

                ValidateZipCode(taxPlace.ZipCity);

                // This duplicate check runs after the year correction. Places dated 1.3.2019 and
                // 1.3.2022 both become 1.3 of taxYear and are rejected as a clash.
                if (taxPlaces.Where(d => d.ValidFrom == taxPlace.ValidFrom).Count() > 1)
                {
                    throw new InconsistentDataException("Tax Places with same valid from date");
                }
            }

            // check if taxPlace with valid from 1.1 of taxYear exists
            var firstTaxPlace = taxPlaces.FirstOrDefault(d => d.ValidFrom == new DateTime(taxYear, 1, 1));
            // Callers rely on an entry dated 1.1 of taxYear always existing. Later lookups use
            // First() and Last() on it and on the periods before a month, and would throw without
            // it.
            if (firstTaxPlace == null)
            {
                throw new InconsistentDataException("No tax place has start date 1.1.");
            }

            // Sorting returns a new list. The input list keeps its original order but carries the
            // corrected dates.
            return taxPlaces.OrderBy(d => d.ValidFrom).ToList();
        }

        /// <summary>
        /// Construct "virtual additions" to cross the year boundaries because they are relevant for the calculation
        /// </summary>
        /// <param name="taxYear"></param>
        /// <param name="taxPlaces"></param>
        /// <returns></returns>
        public static List<TaxPlaceDto> GetRelevantTaxPlacesForTaxAtSourceAndOrderThemByDate(int taxYear, List<TaxPlaceDto> taxPlaces)
        {
            // The result always starts with the 1.1 entry. Every later entry is compared against
            // the last one added, so it needs a starting point.
            var result = new List<TaxPlaceDto> { taxPlaces.First(d => d.ValidFrom == new DateTime(taxYear, 1, 1)) };

            // The loop visits months 1 to 12.
            for (var i = 1; i <= NumberOfMonthsInYear; i++)
            {
                var monthTaxPlaces = taxPlaces.FindAll(d => d.ValidFrom.Month == i);
                var orderedMonthTaxPlaces = monthTaxPlaces.OrderBy(d => d.ValidFrom).ToList();

                TaxPlaceDto relevantTaxPlaceOfMonth;
                // Only the latest place within a month counts. Earlier changes in the same month
                // are dropped, for example 3.4 and 20.4 give 20.4.
                if (orderedMonthTaxPlaces.Count > 1)
                {
                    relevantTaxPlaceOfMonth = orderedMonthTaxPlaces.Last();
                }
                else if (orderedMonthTaxPlaces.Count == 1)
                {
                    // The 1.1 entry is already in the result and must not be added a second time.
                    relevantTaxPlaceOfMonth = orderedMonthTaxPlaces.First().ValidFrom == new DateTime(taxYear, 1, 1) ? null : orderedMonthTaxPlaces.First();
                }
                else
                {
                    relevantTaxPlaceOfMonth = null;
                }

                if (relevantTaxPlaceOfMonth != null)
                {
                    var lastItem = result.Last();

                    // do not add if cantons are the same
                    var cantonCurrent = TaxCalculator.Default.GetCantonMunicipality(taxYear, (short)relevantTaxPlaceOfMonth.ZipCity.ZipCode,
                        relevantTaxPlaceOfMonth.ZipCity.City).Canton;
                    var cantonLast = TaxCalculator.Default
                        .GetCantonMunicipality(taxYear, (short)lastItem.ZipCity.ZipCode, lastItem.ZipCity.City).Canton;
                    // A place is kept only when its canton differs from the last kept place. A
                    // move inside the same canton adds nothing, and the canton is compared without
                    // regard to case.
                    if (!string.Equals(cantonCurrent, cantonLast, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(relevantTaxPlaceOfMonth);
                    }
                }
            }

            return result;
        }

        internal static TaxPlaceDto GetRelevantTaxPlace(int taxYear, FamilyDataDto familyData, bool noWorkPlacePersonRequired)
        {
            TaxPlaceDto relevantTaxPlace;
            if (familyData.DomicileCountry == SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                // The relevant place is the latest one in the year after correction and sorting.
                relevantTaxPlace = ValidateAndCorrectTaxPlacesAndOrderThemByDate(taxYear, familyData.ResidencePlaces).Last();
            }
            else if (familyData.PersonLeading.WorkPlaces != null && familyData.PersonLeading.WorkPlaces.Any())
            {
                relevantTaxPlace = ValidateAndCorrectTaxPlacesAndOrderThemByDate(taxYear, familyData.PersonLeading.WorkPlaces).Last();
            }
            else if (noWorkPlacePersonRequired)
            {
                // PersonSecond work places are used only as a fallback when the leading person has
                // none. The call throws if that list is null.
                relevantTaxPlace = ValidateAndCorrectTaxPlacesAndOrderThemByDate(taxYear, familyData.PersonSecond.WorkPlaces).Last();
            }
            else
            {
                throw new InconsistentDataException("No tax place available");
            }

            return relevantTaxPlace;
        }

        /// <summary>
        /// Get a list with elements not containing effects of the employment years
        /// </summary>
        /// <param name="taxYear"></param>
        /// <param name="taxPlaces"></param>
        /// <returns></returns>
        public static List<TaxPeriod> GetListOfTaxPeriodsForTaxYear(int taxYear, List<TaxPlaceDto> taxPlaces,
            List<DateTime> taxRelevantEndDatesOfChildren)
        {
            // Called for its in-place date correction and its validation. The returned sorted list
            // is not used, so taxPlaces keeps the caller's order until the final sort.
            ValidateAndCorrectTaxPlacesAndOrderThemByDate(taxYear, taxPlaces);
            GetRelevantTaxPlacesForTaxAtSourceAndOrderThemByDate(taxYear, taxPlaces);

            // Changes and additions of zip/zipcity is relevant and may result in changed periods
            // We do not correct "childrenRelevantDates" (the calculation result is the same)

            // list with valid from and zip/zipcity combinations (order is important!)
            var resultList = new List<TaxPeriod>();
            foreach (var tp in taxPlaces)
            {
                resultList.Add(new TaxPeriod { ValidFrom = tp.ValidFrom, ZipCity = tp.ZipCity });
            }

            // add taxrelevant changes because of children (zip/zipcity stays but we need periodic validity)

            foreach (var childrenRelevantDate in taxRelevantEndDatesOfChildren)
            {
                // only for the taxation year - do not consider dates outside year
                if (childrenRelevantDate.Year != taxYear)
                {
                    continue;
                }

                // get list with entries in same month as current child ends - use zip/zipcity
                var monthTaxPeriods = resultList.Where(d => d.ValidFrom.Month == childrenRelevantDate.Month);

                TaxPeriod relevantTaxPeriodOfMonth;
                if (monthTaxPeriods.Any())
                {
                    // use zip/zipcity of period with relevant date inside period or, if no date inside period is found use the last period of the month before
                    relevantTaxPeriodOfMonth = monthTaxPeriods.OrderBy(d => d.ValidFrom).Last();
                }
                else
                {
                    // use the latest zip/zipcity of the months before (includes not in child end month)
                    var dataBeforeInMonth = resultList.Where(d => d.ValidFrom.Month < childrenRelevantDate.Month)
                        .OrderBy(d => d.ValidFrom).Last();
                    resultList.Add(new TaxPeriod()
                    {
                        ValidFrom = childrenRelevantDate.Date,
                        ZipCity = dataBeforeInMonth.ZipCity,
                        NumberOfChildrenGettingMatureOrEndEducation = 1
                    });
                    continue;
                }

                // check if date of first entry in list is equal or not
                if (relevantTaxPeriodOfMonth.ValidFrom == new DateTime(taxYear, 1, 1))
                {
                    // date is equal (no additinal inside entry needed)
                    resultList.Add(new TaxPeriod()
                    {
                        ValidFrom = childrenRelevantDate.Date,
                        ZipCity = relevantTaxPeriodOfMonth.ZipCity,
                        NumberOfChildrenGettingMatureOrEndEducation = 1
                    });
                }
                else
                {
                    // modify existing period and reduce calculations number (to save redundant calculation work)
                    relevantTaxPeriodOfMonth.NumberOfChildrenGettingMatureOrEndEducation += 1;
                }
            }

            // The children periods were appended at the end, so the list is sorted again to
            // restore date order.
            return resultList.OrderBy(d => d.ValidFrom).ToList();
        }

        /// <summary>
        /// Get the taxes withholding tariff
        /// </summary>
        /// <param name="taxYear"></param>
        /// <param name="familyData"></param>
        /// <param name="noWorkPlacePersonRequired"></param>
        /// <param name="denomination"></param>
        /// <param name="hasCrossBorderCommuter"></param>
        /// <param name="useDenominationOfPersonLeading"></param>
        /// <param name="ageYears"></param>
        /// <returns></returns>
        internal static string GetTaxesWithholdingTariff(int taxYear, FamilyDataDto familyData,
            bool noWorkPlacePersonRequired, string denomination, bool hasCrossBorderCommuter, bool useDenominationOfPersonLeading,
            int ageYears)
        {
            var effectiveDenomination = GetDenomination(familyData, useDenominationOfPersonLeading);
            // An origin is mapped only for cross-border commuters. All others pass NotDefined.
            EnmCrossBorderCummuterOrigin origin = hasCrossBorderCommuter
                ? MapDomicileCountryToCommuterOrigin(familyData.DomicileCountry)
                : EnmCrossBorderCummuterOrigin.NotDefined;

            var additionalProperties = TaxCalculator.Default.TaxesWithholdingTariff(taxYear, denomination,
                familyData.Partnership, ageYears, effectiveDenomination,
                noWorkPlacePersonRequired,
                false, hasCrossBorderCommuter, false, false, origin);

            return additionalProperties;
        }

        private static EnmDenomination GetDenomination(FamilyDataDto familyData, bool useDenominationOfPersonLeading)
        {
            // Reading PersonSecond assumes a second person exists whenever
            // useDenominationOfPersonLeading is false.
            return useDenominationOfPersonLeading
                ? familyData.PersonLeading.Denomination : familyData.PersonSecond.Denomination;
        }

        internal static EnmCrossBorderCummuterOrigin MapDomicileCountryToCommuterOrigin(SubsequentOrdinaryTaxationDomicileCountryType domicileCountry)
        {
            switch (domicileCountry)
            {
                case SubsequentOrdinaryTaxationDomicileCountryType.CH:
                    return EnmCrossBorderCummuterOrigin.NotDefined;
                case SubsequentOrdinaryTaxationDomicileCountryType.AUT:
                    return EnmCrossBorderCummuterOrigin.Austria;
                case SubsequentOrdinaryTaxationDomicileCountryType.DE:
                    return EnmCrossBorderCummuterOrigin.Germany;
                case SubsequentOrdinaryTaxationDomicileCountryType.FR:
                    return EnmCrossBorderCummuterOrigin.France;
                case SubsequentOrdinaryTaxationDomicileCountryType.ITA:
                    return EnmCrossBorderCummuterOrigin.Italy;
                case SubsequentOrdinaryTaxationDomicileCountryType.LIE:
                    return EnmCrossBorderCummuterOrigin.Liechtenstein;
            }

            // Domicile countries without a case above map to NotDefined.
            return EnmCrossBorderCummuterOrigin.NotDefined;
        }
    }
}
