/*
 * Answers tax-data lookups for the calculations (fiscal years, fixed values, cantons,
 * municipalities, parishes, coefficient texts, day counts and data location) mostly by forwarding
 * straight to the TaxWrapper.Instance singleton, and holds no state of its own. Local logic is
 * added in a few places: parish lists are normalized so callers receive at least one entry, asset
 * date ranges are clipped to or tested against a tax period, and per-domicile income results are
 * adjusted in place so that losses are offset against positive income within each canton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Common
{
    public static class CommonLogic
    {
        #region constants

        /// <summary>
        /// Placeholder entry returned by GetAvailableParishs when the lookup yields no usable
        /// parish, so callers never receive an empty list.
        /// </summary>
        private const string EmptyParish = "-";

        #endregion

        public static IEnumerable<int> GetFiscalYearsIndividuals()
        {
            return TaxWrapper.Instance.GetFiscalYearsIndividuals();
        }

        public static IEnumerable<int> GetFiscalYearsLegalBodies()
        {
            return TaxWrapper.Instance.GetFiscalYearsLegalBodies();
        }

        public static decimal GetFixValue(FixValueType fixValueType, int year)
        {
            return TaxWrapper.Instance.GetFixValue(fixValueType, year);
        }

        public static IEnumerable<CantonType> GetAvailableCantons()
        {
            return TaxWrapper.Instance.GetAvailableCantons();
        }

        public static IEnumerable<ZipCityBfsCanton> GetAvailaibleZipAndCities(int year)
        {
            return TaxWrapper.Instance.GetAvailaibleZipAndCities(year);
        }

        public static CantonMunicipality GetCantonMunicipalityFromFsoNumber(int year, int bfs)
        {
            return TaxWrapper.Instance.GetCantonMunicipalityFromFsoNumber(year, bfs);
        }

        /// <summary>
        ///     checks if the canton has a specific field for Canton-Municipal-Parish (CMP)
        /// </summary>
        public static bool HasSpecialField(int year, CantonType canton, SpecialFieldType specialField)
        {
            return TaxWrapper.Instance.HasSpecialField(year, canton, specialField);
        }

        /// <summary>
        ///     checks if the canton has really a different tariff for the municipality
        /// </summary>
        public static bool HasUnitaryTariff(int taxYear, CantonType canton)
        {
            return TaxWrapper.Instance.HasUnitaryTariff(taxYear, canton);
        }

        public static CantonType GetCantonFromZip(short zip, int year, string city)
        {
            return TaxWrapper.Instance.GetCantonFromZip(zip, year, city);
        }

        public static string GetMunicipalFromZip(short zip, int year, string nameCity)
        {
            return TaxWrapper.Instance.GetMunicipalFromZip(zip, year, nameCity);
        }

        public static IList<string> GetAvailableMunicipalitiesInCanton(CantonType canton, int year)
        {
            return TaxWrapper.Instance.GetAvailableMunicipalitiesInCanton(canton, year);
        }

        public static string GetPrincipalCity(CantonType canton, int year)
        {
            return TaxWrapper.Instance.GetPrincipalCity(canton, year);
        }

        public static string GetTargetMunicipality(int sourceYear, CantonType sourceCanton, string sourceMunicipality, int targetYear)
        {
            return TaxWrapper.Instance.GetTargetMunicipality(sourceYear, sourceCanton, sourceMunicipality, targetYear);
        }

        public static IEnumerable<string> GetAvailableParishs(CantonType canton, int year, string municipality,
            DenominationType denomination)
        {
            // Materialized with ToList so the result can be cleared and extended below.
            var result = TaxWrapper.Instance.GetAvailableParishs(canton, year, municipality, denomination).ToList();
            // A single null-or-empty entry is treated as no parishes at all; for example [""]
            // becomes [] here and then ["-"] on the next line.
            if (result.Count == 1 && string.IsNullOrEmpty(result[0])) result.Clear();
            if (result.Count == 0) result.Add(EmptyParish);
            return result;
        }
        
        public static string GetCantonCoefficientText(CantonType canton, int year, bool forLegalBodies = false)
        {
            return TaxWrapper.Instance.CantonCoefficientText(canton, year, forLegalBodies);
        }

        public static string GetMunicipalityCoefficientText(CantonType canton, int year, string municipality, bool forLegalBodies = false)
        {
            return TaxWrapper.Instance.MunicipalityCoefficientText(canton, year, municipality, forLegalBodies);
        }

        public static string GetParishCoefficientText(CantonType canton, int year, string municipality, DenominationType denomination, string parish, bool forLegalBodies = false )
        {
            return TaxWrapper.Instance.ParishCoefficientText(canton, year, municipality, denomination, parish);
        }

        public static string GetParishCoefficientTextForLegalBodies(CantonType canton, int year, string municipality)
        {
            return TaxWrapper.Instance.ParishCoefficientTextForLegalBodies(canton, year, municipality);
        }

        /// <summary>
        /// The difference in days between two dates
        /// </summary>
        public static int CalculateDifferenceInDaysBetweenToAndFromDate(int year, CantonType canton, DateTime? startDate, DateTime? endDate)
        {
            // Both dates are passed through unchanged, nulls included, so how open ends and the
            // canton's day-count convention are handled is decided entirely by NumDays.
            return TaxWrapper.Instance.NumDays(year, canton, startDate, endDate);
        }

        /// <summary>
        /// The number of days an asset has been existed in the tax-year
        /// </summary>
        public static int CalculateDifferenceInDaysBetweenToAndFromDateInPeriod(int year, CantonType canton, DateTime? startDate, DateTime? endDate, DateTime periodFrom, DateTime periodTo)
        {
            // A null date counts as open-ended; a range lying wholly before or after the period
            // returns 0 without calling NumDays.
            if (endDate != null && endDate < periodFrom) return 0;
            if (startDate != null && startDate > periodTo) return 0;

            // The range is clipped to the period: for a period from 1 Jan to 31 Dec with startDate
            // 1 Mar and endDate null, NumDays receives 1 Mar to 31 Dec.
            var from = periodFrom;
            if (startDate != null && startDate > from) from = (DateTime)startDate;

            var to = periodTo;
            if (endDate != null && endDate < to) to = (DateTime)endDate;

            return TaxWrapper.Instance.NumDays(year, canton, from, to);
            
        }

        public static bool IsInPeriod(DateTime taxPeriodFrom, DateTime taxPeriodTo, DateTime? startDate,
            DateTime? endDate)
        {
            // Overlap test where a null date is open-ended; each comparison with a null operand
            // evaluates to false, so every following check fires only when the dates it uses are
            // present.
            if (startDate == null && endDate == null) return true;
            if (endDate <= taxPeriodTo && endDate >= taxPeriodFrom) return true;
            if (startDate <= taxPeriodTo && startDate >= taxPeriodFrom) return true;
            if (startDate <= taxPeriodTo && endDate == null) return true;
            if (endDate >= taxPeriodFrom && startDate == null) return true;
            // Covers a range that starts on or before the period and ends on or after it, which
            // none of the earlier checks catch because neither end lies inside the period.
            if (startDate <= taxPeriodFrom && endDate >= taxPeriodTo) return true;
            return false;

        }

        /// <summary>
        ///     returns all municipalities whose names are relevant for IHG calculations in the given canton and year
        /// </summary>
        public static IList<string> GetInheitanceGiftRelevantMunicipalities(CantonType canton, int year)
        {
            return TaxWrapper.Instance.GetInheitanceGiftRelevantMunicipalities(year, canton);
        }

        public static bool IsMunicipalityRelevantForTransferTaxes(CantonType canton, int year)
        {
            return TaxWrapper.Instance.IsMunicipalityRelevantForTransferTaxes(canton, year);
        }

        public static bool IsMunicipalityRelevantForInheritanceTax(CantonType canton, int year)
        {
            return TaxWrapper.Instance.TaxesGiftHeritageWithMunicipality(canton, year);
        }

        public static System.Version GetDataVersion()
        {
            return TaxWrapper.Instance.GetDataVersion();
        }

        public static string GetTaxDataBasePath()
        {
            return TaxWrapper.Instance.GetTaxDataBasePath();
        }

        public static TaxDataLocationType GetTaxDataLocation()
        {
            return TaxWrapper.Instance.GetTaxDataLocation();
        }

        public static string GetIncomeAssetTariffTooltipText(CantonType canton, int year, Language language)
        {
            return TaxWrapper.Instance.GetIncomeAssetTariffTooltipText(canton, year, language);
        }

        public static void SetLossAdjustmentInCantonAndMainDomicile(IEnumerable<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> domicileToDomicileResults, int mainDomicileID)
        {
            // Per canton, sum is the total of all negative PureIncome values taken as a positive
            // amount, and PureIncome itself is never changed; only the adjustment fields of each
            // result are written.
            foreach (var cantonToDomicilesGroup in domicileToDomicileResults.GroupBy(x => x.Key.DomicileData.Canton))
            {
                // we have to do this calculation per canton ...
                var sum = cantonToDomicilesGroup.Sum(x => -Math.Min(0, x.Value.DetailResult.RepartitionIncome.PureIncome)); // the sum of all losses as a positive amount
                // A canton without losses gets no adjustment at all, and that also keeps positivePureIncomeInCanton
                // and sum from being used as divisors when they are zero.
                if (sum != 0)
                {
                    // absAdjustmentForTheCanton is the smaller of the positive income and the
                    // losses, i.e. the part of the losses that can be offset inside the canton.
                    var positivePureIncomeInCanton = cantonToDomicilesGroup.Sum(x => Math.Max(0,x.Value.DetailResult.RepartitionIncome.PureIncome));
                    var absAdjustmentForTheCanton = Math.Min(positivePureIncomeInCanton, sum);
                    foreach (var x in cantonToDomicilesGroup)
                    {
                        var purecantonincome = x.Value.DetailResult.RepartitionIncome.PureIncome;
                        // When positive income covers the losses, positive domiciles are reduced
                        // in proportion to their income and loss domiciles are raised to zero; for
                        // incomes +300, +100 and -200 the adjustments are -150, -50 and +200,
                        // netting to zero.
                        if (positivePureIncomeInCanton >= sum)
                        {
                            if (purecantonincome > 0)// not losses
                                x.Value.DetailResult.RepartitionIncome.LossAdjustmentInCanton = -absAdjustmentForTheCanton / positivePureIncomeInCanton * purecantonincome;
                            else // a loss domicile in a canton with a total positive tax basis
                                x.Value.DetailResult.RepartitionIncome.LossAdjustmentInCanton = -purecantonincome;
                        }
                        else if (purecantonincome > 0)
                            x.Value.DetailResult.RepartitionIncome.LossAdjustmentInCanton = -purecantonincome;
                        else
                        {

                            // Each loss domicile gets a share of the offset proportional to its
                            // loss; for incomes +100, -300 and -100 (sum 400, adjustment 100) the
                            // shares are +75 and +25, and +100 is adjusted by -100.
                            var lossAdjustmentBase = -absAdjustmentForTheCanton / sum * purecantonincome;
                            x.Value.DetailResult.RepartitionIncome.LossAdjustmentInCanton = lossAdjustmentBase;
                            // The main domicile keeps only its in-canton adjustment;
                            // LossAdjustmentMainDomicile is not assigned for it here.
                            if (x.Key.Id == mainDomicileID) continue;
                            // The loss not absorbed in the canton is recorded for transfer to the
                            // main domicile: in the example above, the -300 domicile carries 300 -
                            // 75 = 225 and the -100 domicile 75, provided neither is the main
                            // domicile.
                            x.Value.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile = -purecantonincome - lossAdjustmentBase;

                        }
                    }
                    
                }
            }

        }
    }
}
