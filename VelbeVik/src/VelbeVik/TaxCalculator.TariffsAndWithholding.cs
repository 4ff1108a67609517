using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Exceptions;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;
using VelbeVik.TaxAtSource;

namespace VelbeVik
{
    /// <summary>
    ///     <para>
    ///         Entry to all tax related calculations.
    ///     </para>
    /// </summary>
    public partial class TaxCalculator
    {
        /// <summary>
        ///     Gets the maintenance lump sum for real estate depending on its age.
        /// </summary>
        public decimal RealEstateMaintenanceLumpsum(int year, string shortnameCanton,
            int? constructionYear)
        {
            var data = GetCantonData(year,
                shortnameCanton);

            // A missing construction year gives age 0, so the basic lump sum applies.
            var age = constructionYear.HasValue
                ? year - constructionYear.Value
                : 0;
            // The 25-year and 10-year lump sums apply only when they are configured as positive
            // values. A zero or negative value falls through to the next lower tier.
            if (age >= 25)
                if (data.CantonParams.MaintenanceAllowanceFrom25 > decimal.Zero)
                    return data.CantonParams.MaintenanceAllowanceFrom25;
            if (age >= 10)
                if (data.CantonParams.MaintenanceAllowanceFrom10 > decimal.Zero)
                    return data.CantonParams.MaintenanceAllowanceFrom10;
            return data.CantonParams.MaintenanceAllowance;
        }

        /// <summary>
        ///     Gets the rate of return on equity.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />.
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <returns>
        ///     <see cref="decimal" />.
        /// </returns>
        public decimal GetRateOfReturnOnEquity(int year, string shortnameCanton)
        {
            // The canton is not used; the rate depends on the year alone.
            return OasiFixValueProvider.GetOasiInterestRateEquityCapital(year);
        }

        /// <summary>
        ///     Checks whether recovery losses incurred abroad are considered.
        /// </summary>
        /// <param name="taxYear">
        ///     <see cref="int" />.
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />.
        /// </param>
        /// <returns>
        /// </returns>
        public bool AreRecoveryLossesIncurredAbroad(int taxYear, string shortnameCanton)
        {
            return GetCantonData(taxYear, shortnameCanton).CantonParams.TakeOverForeignLosses;
        }

        /// <summary>
        ///     Checks whether the canton uses a unitary tariff.
        /// </summary>
        /// <param name="taxYear">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <returns>
        /// </returns>
        public bool HasUnitaryTariff(int taxYear, string shortnameCanton)
        {
            return GetCantonData(taxYear, shortnameCanton).CantonParams.UnitaryTariff;
        }

        /// <summary>
        ///     Gets the tariff by federal.
        /// </summary>
        /// <param name="taxYear">
        ///     <see cref="int" />
        /// </param>
        /// <param name="partnership">
        ///     <see cref="VelbeVik.Models.EnmPartnership" />
        /// </param>
        /// <param name="numberOfOwnChildren">
        ///     <see cref="int" />
        /// </param>
        /// <param name="numberOfChildrenTogether">
        ///     <see cref="int" />
        /// </param>
        /// <param name="netIncomeTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <param name="netIncomeOtherTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <returns>
        ///     <see cref="EnmTariffIncomeAssets" />
        /// </returns>
        public EnmTariffIncomeAssets GetTariffFederal(
            int taxYear,
            EnmPartnership partnership,
            int numberOfOwnChildren,
            int numberOfChildrenTogether,
            decimal netIncomeTaxPayer,
            decimal netIncomeOtherTaxPayer)
        {
            // Federal data is stored as the pseudo-canton "CH".
            var data = GetCantonData(taxYear, "CH");
            return GetTariffForPartnership(
                data,
                partnership,
                numberOfOwnChildren,
                numberOfChildrenTogether,
                netIncomeTaxPayer,
                netIncomeOtherTaxPayer);
        }

        /// <summary>
        ///     Gets the tariff by canton.
        /// </summary>
        /// <param name="cantonShortname">
        ///     <see cref="string" />
        /// </param>
        /// <param name="taxYear">
        ///     <see cref="int" />
        /// </param>
        /// <param name="partnership">
        ///     <see cref="VelbeVik.Models.EnmPartnership" />
        /// </param>
        /// <param name="numberOfOwnChildren">
        ///     <see cref="int" />
        /// </param>
        /// <param name="numberOfChildrenTogether">
        ///     <see cref="int" />
        /// </param>
        /// <param name="netIncomeTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <param name="netIncomeOtherTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <returns>
        ///     <see cref="EnmTariffIncomeAssets" />
        /// </returns>
        public EnmTariffIncomeAssets GetTariffCanton(
            string cantonShortname,
            int taxYear,
            EnmPartnership partnership,
            int numberOfOwnChildren,
            int numberOfChildrenTogether,
            decimal netIncomeTaxPayer,
            decimal netIncomeOtherTaxPayer)
        {
            var data = GetCantonData(taxYear, cantonShortname);
            return GetTariffForPartnership(
                data,
                partnership,
                numberOfOwnChildren,
                numberOfChildrenTogether,
                netIncomeTaxPayer,
                netIncomeOtherTaxPayer);
        }

        /// <summary>
        ///     Resolves the tariff for the given partnership and children.
        /// </summary>
        /// <param name="data">
        ///     <see cref="CantonTaxBase" />
        /// </param>
        /// <param name="partnership">
        ///     <see cref="EnmPartnership" />
        /// </param>
        /// <param name="numberOfOwnChildren">
        ///     <see cref="int" />
        /// </param>
        /// <param name="numberOfChildrenTogether">
        ///     <see cref="int" />
        /// </param>
        /// <param name="netIncomeTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <param name="netIncomeOtherTaxPayer">
        ///     <see cref="decimal" />
        /// </param>
        /// <returns>
        ///     <see cref="EnmTariffIncomeAssets" />
        /// </returns>
        private EnmTariffIncomeAssets GetTariffForPartnership(
            CantonTaxBase data,
            EnmPartnership partnership,
            int numberOfOwnChildren,
            int numberOfChildrenTogether,
            decimal netIncomeTaxPayer,
            decimal netIncomeOtherTaxPayer)
        {
            // Only single, divorced, widowed and CP partnerships are evaluated here. Any other
            // partnership, such as married, passes false for both flags.
            var isMainEarner = false;
            var hasChildren = false;
            switch (partnership)
            {
                case EnmPartnership.Single:
                case EnmPartnership.Divorced:
                    hasChildren = numberOfOwnChildren > 0;
                    break;

                case EnmPartnership.Widowed:
                case EnmPartnership.Cohabiting:
                    hasChildren = numberOfOwnChildren > 0;
                    // Children shared with the other person always count as children. When the
                    // taxpayer has no own children, being main earner is still decided as follows.
                    var hasChildrenTogether = numberOfChildrenTogether > 0;
                    isMainEarner = hasChildren;
                    if (hasChildrenTogether)
                    {
                        // With shared children and no own children, the taxpayer is main earner
                        // when their income is not lower than that of the other person.
                        if (!hasChildren)
                            if (netIncomeTaxPayer >= netIncomeOtherTaxPayer)
                                isMainEarner = true;
                        hasChildren = true;
                    }

                    break;
            }

            return data.ResolveTariffIncomeAssets(partnership, hasChildren, isMainEarner);
        }

        /// <summary>
        ///     Calculates the difference between two dates in the given unit.
        /// </summary>
        /// <param name="unit">
        ///     <see cref="DateDifferenceUnit" />
        /// </param>
        /// <param name="startDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="endDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <returns>
        ///     <see cref="int" />
        /// </returns>
        private static int CalculateDateDifference(DateDifferenceUnit unit, DateTime startDate, DateTime endDate)
        {
            var years = endDate.Year - startDate.Year;
            var months = endDate.Month - startDate.Month;
            var days = endDate.Day - startDate.Day;
            // When the end day is earlier than the start day, one month is borrowed. The day count
            // is then taken against the start date shifted forward by the elapsed years and months.
            if (days < 0)
            {
                months--;
                days = (endDate - startDate.AddYears(years).AddMonths(months)).Days;
            }

            // A negative month difference borrows a year. For example, from 15 November to 10
            // March is 0 years, 4 months and a day remainder.
            if (months < 0)
            {
                years--;
                months += 12;
            }

            if (unit == DateDifferenceUnit.Years)
                return years;
            if (unit == DateDifferenceUnit.Months)
                return months;
            return days;
        }

        /// <summary>
        ///     Counts the days between two dates, either actual or on a 360-day basis.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <param name="startDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="endDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <returns>
        ///     <see cref="int" />
        /// </returns>
        public int NumDays(
            int year,
            string shortnameCanton,
            DateTime? startDate,
            DateTime? endDate)
        {
            // A missing start date defaults to 1 January of the year, and a missing end date to 31
            // December. Both dates count, so a full year is 365 or 366 actual days, or 360 on the
            // 30-day basis.
            if (!startDate.HasValue)
                startDate = new DateTime(year, 1, 1);
            if (!endDate.HasValue)
                endDate = new DateTime(year, 12, 31);
            if (GetCantonData(year, shortnameCanton).CantonParams.YearHas365Days)
                return (endDate.Value - startDate.Value).Days + 1;
            return TaxCalculator.Days360(startDate.Value,
                       endDate.Value) +
                   1;
        }

        /// <summary>
        ///     Gets differences between dates for calculation purposes
        /// </summary>
        /// <param name="startDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="endDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <returns>
        ///     <see cref="int" />
        /// </returns>
        public static int Days360(DateTime startDate, DateTime endDate)
        {
            // Every month counts as 30 days, and day 31 is capped at 30. For example, 1 Jan to 31
            // Dec gives 11*30 + 30 - 1 = 359, and NumDays adds 1 to make 360.
            return ((endDate.Year * 12 + endDate.Month) -
                    (startDate.Year * 12 + startDate.Month)) * 30 +
                Math.Min(endDate.Day, 30) -
                Math.Min(startDate.Day, 30);
        }

        /// <summary>
        ///     <see cref="CantonTaxBase" />
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <returns>
        ///     <see cref="CantonTaxBase" />
        /// </returns>
        internal CantonTaxBase GetCantonData(int year, string shortnameCanton)
        {
            var key = new KantonKey(year, shortnameCanton);
            // Canton data is loaded once per year and canton pair and then reused. A failed load
            // throws from the factory, so nothing is cached for that pair.
            return cantonDataCache.GetOrAdd(key,
                LoadCantonData);
        }

        /// <summary>
        ///     Serves as the valueFactory for <see cref="cantonDataCache" />.
        /// </summary>
        private CantonTaxBase LoadCantonData(KantonKey key)
        {
            var data = CantonTaxBase.CreateForCanton(
                key.Shortname,
                key.Number,
                TaxDataRoot,
                true,
                this);
            // A missing canton-year throws instead of returning null, so callers of GetCantonData
            // never receive null.
            if (data == null)
            {
                logger.ErrorFormat("Cannot find data for canton '{0}' in year '{1}'",
                    key.Shortname, key.Number);
                throw new NoDataForCantonInYearException(key.Shortname, key.Number);
            }

            return data;
        }

        /// <summary>
        ///     Counts the persons aged up to 25 and those older, depending on the partnership.
        /// </summary>
        /// <param name="partnership">
        ///     <see cref="EnmPartnership" />
        /// </param>
        /// <param name="dateOfBirth">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="dateOfBirthSpouse">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="referenceDate">
        ///     <see cref="DateTime" />
        /// </param>
        /// <param name="countUpTo25">
        ///     <see cref="int" />
        /// </param>
        /// <param name="countOver25">
        ///     <see cref="int" />
        /// </param>
        private static void CalculateChildAgeCounts(
            EnmPartnership partnership,
            DateTime? dateOfBirth,
            DateTime? dateOfBirthSpouse,
            DateTime referenceDate,
            out int countUpTo25,
            out int countOver25)
        {
            var age = DateMath.AgeInYears(dateOfBirth, referenceDate);
            // Each person counts in exactly one bucket, with age 25 still in the up-to-25 bucket.
            // The spouse is counted only for married partnerships, so the totals are 1 or 2.
            countUpTo25 = age <= 25 ? 1 : 0;
            countOver25 = countUpTo25 == 0 ? 1 : 0;
            if (partnership == EnmPartnership.Married ||
                partnership == EnmPartnership.RegisteredPartnership)
            {
                age = DateMath.AgeInYears(dateOfBirthSpouse, referenceDate);
                var spouseUpTo25 = age <= 25 ? 1 : 0;
                countUpTo25 += spouseUpTo25;
                countOver25 += spouseUpTo25 == 0 ? 1 : 0;
            }
        }

        /// <summary>
        ///     Finds the tariff for the number of children, falling back to fewer children.
        /// </summary>
        /// <returns>
        ///     <see cref="QstCantonTariff" />
        /// </returns>
        private QstCantonTariff FindTariffByChildCount(int numberOfChildren, SourceTaxCanton canton, string table, string denominationChar,
            enmTasGenderType genderType)
        {
            // Tries the exact code first, then counts down one child at a time. For example, with
            // 3 children the order is table+"3", then "2", "1" and "0", each followed by the
            // denomination character. The result is null when even 0 children has no tariff.
            var children = numberOfChildren;
            var tariff = canton.FindTariffByCodeAndGender(table + numberOfChildren + denominationChar, genderType);
            if (tariff == null && children > 0)
                while (children > 0)
                {
                    children--;
                    tariff = canton.FindTariffByCodeAndGender(table + children + denominationChar, genderType);
                    if (tariff != null)
                        break;
                }

            return tariff;
        }

        #region Additional Tax Services

        /// <summary>
        /// Retrieves the Patent Box Deduction Tax Rate value based on the year and canton.
        /// </summary>
        /// <param name="shortNameCanton">The shortname of the canton.</param>
        /// <param name="year">The year to retrieve the tax rate value for.</param>
        /// <returns>The Patent Box Deduction Tax Rate value.</returns>
        public decimal GetPatentBoxDeductionTaxRateValue(int year, string shortNameCanton)
        {
            // These patent-box helpers read from TaxCalculator.Default rather than from this
            // instance, so that instance's cache and data root apply.
            return TaxCalculator.Default.GetCantonData(year, shortNameCanton).GetPatentBoxDeduction();
        }

        /// <summary>
        /// Retrieves the Patent Box Research and Development Deduction Tax Rate value based on the year and canton.
        /// </summary>
        /// <param name="shortNameCanton">The shortname of the canton.</param>
        /// <param name="year">The year to retrieve the tax rate value for.</param>
        /// <returns>The Patent Box Research and Development Deduction Tax Rate value.</returns>
        public decimal GetPatentBoxResearchDevelopmentDeductionTaxRateValue(int year, string shortNameCanton)
        {
            return TaxCalculator.Default.GetCantonData(year, shortNameCanton).GetResearchDevelopmentDeduction();
        }

        /// <summary>
        /// Retrieves the Patent Box Limitation Deduction Tax Rate value based on the year and canton.
        /// </summary>
        /// <param name="shortNameCanton">The shortname of the canton.</param>
        /// <param name="year">The year to retrieve the tax rate value for.</param>
        /// <returns>The Patent Box Limitation Deduction Tax Rate value.</returns>
        public decimal GetPatentBoxLimitationDeductionTaxRateValue(int year, string shortNameCanton)
        {
            return TaxCalculator.Default.GetCantonData(year, shortNameCanton).GetLimitationDeductionRate();
        }

        /// <summary>
        /// Calculates the box entry special tax based on the year, canton, and research and development costs.
        /// </summary>
        /// <param name="shortNameCanton">The shortname of the canton.</param>
        /// <param name="year">The year to calculate the box entry special tax for.</param>
        /// <param name="totalResearchDevelopment">The total cost.</param>
        /// <returns>The calculated box entry special tax.</returns>
        public decimal? GetBoxEntrySpecialTax(int year, string shortNameCanton, decimal? totalResearchDevelopment)
        {
            return TaxCalculator.Default.GetCantonData(year, shortNameCanton).CalculatePatentBoxTax(totalResearchDevelopment.GetValueOrDefault());
        }

        #endregion

        #region Withholding

        /// <summary>
        ///     Gets the available years for the withholding task.
        /// </summary>
        /// <returns>
        ///     <see cref="IList{Int32}" />
        /// </returns>
        public IList<int> GetAvailableYearsTaxesWithholding()
        {
            return TaxAtSourceMemoryStorage.Instance.GetAvailableTaxYears();
        }

        /// <summary>
        ///     Calculates withholding.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />.
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />.
        /// </param>
        /// <param name="civilStatus">
        ///     <see cref="EnmPartnership" />.
        /// </param>
        /// <param name="numChildren">
        ///     <see cref="int" />
        /// </param>
        /// <param name="denomination">
        ///     <see cref="EnmDenomination" />.
        /// </param>
        /// <param name="isDoubleEarner">
        ///     <see cref="bool" />.
        /// </param>
        /// <param name="isPrincipalEarner">
        ///     <see cref="bool" />.
        /// </param>
        /// <param name="isSecondaryJob">
        ///     <see cref="bool" />.
        /// </param>
        /// <param name="isSimplified">
        ///     <see cref="bool" />.
        /// </param>
        /// <param name="crossBorderCommuterCountry">
        ///     <see cref="EnmCrossBorderCummuterOrigin" />.
        /// </param>
        /// <param name="grossWages">
        ///     <see cref="decimal" />
        /// </param>
        /// <returns>
        ///     <see cref="Withholding" />
        /// </returns>
        public Withholding GetWithholding(int year, string shortnameCanton, EnmPartnership civilStatus,
            int? numChildren, EnmDenomination? denomination, bool? isDoubleEarner,
            bool? isPrincipalEarner, bool? isSecondaryJob, bool? isSimplified,
            EnmCrossBorderCummuterOrigin? crossBorderCommuterCountry, decimal grossWages)
        {
            var crossBorderCountry = crossBorderCommuterCountry.GetValueOrDefault();
            var isCrossBorderCommuter = crossBorderCountry != EnmCrossBorderCummuterOrigin.NotDefined;

            // Missing inputs default to no children, Protestant, not a double earner, principal
            // earner, no secondary job and not simplified.
            var tariff = TaxesWithholdingTariff(year, shortnameCanton, civilStatus, numChildren ?? 0,
                denomination ?? EnmDenomination.Protestant, isDoubleEarner ?? false, isPrincipalEarner ?? true,
                isCrossBorderCommuter,
                isSecondaryJob ?? false, isSimplified ?? false, crossBorderCountry);

            var taxes = TaxesWithholding(year, shortnameCanton, tariff, grossWages);
            var withholdingTaxTariff =
                new Withholding(tariff, taxes, year, TaxesWithholdingAnnualAdjustment(year, shortnameCanton));

            return withholdingTaxTariff;
        }

        /// <summary>
        ///     Builds the tax tariff.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <param name="civilStatus">
        ///     <see cref="EnmPartnership" />
        /// </param>
        /// <param name="numChildren">
        ///     <see cref="int" />
        /// </param>
        /// <param name="denomination">
        ///     <see cref="EnmDenomination" />
        /// </param>
        /// <param name="isDoubleEarner">
        ///     <see cref="bool" />
        /// </param>
        /// <param name="isPrincipalEarner">
        ///     <see cref="bool" />
        /// </param>
        /// <param name="isCrossBorderCommuter">
        ///     <see cref="bool" />
        /// </param>
        /// <param name="isSecondaryJob">
        ///     <see cref="bool" />
        /// </param>
        /// <param name="isSimplified">
        ///     <see cref="bool" />
        /// </param>
        /// <param name="crossBorderCommuterCountry">
        ///     <see cref="EnmCrossBorderCummuterOrigin" />
        /// </param>
        /// <returns>
        ///     <see cref="string" />
        /// </returns>
        public string TaxesWithholdingTariff(
            int year,
            string shortnameCanton,
            EnmPartnership civilStatus,
            int numChildren,
            EnmDenomination denomination,
            bool isDoubleEarner,
            bool isPrincipalEarner,
            bool isCrossBorderCommuter,
            bool isSecondaryJob,
            bool isSimplified,
            EnmCrossBorderCummuterOrigin crossBorderCommuterCountry = EnmCrossBorderCummuterOrigin.NotDefined)
        {
            var genderType = enmTasGenderType.all;
            SourceTaxCanton withholdingList = null;
            var numberOfChildrenToConsider = 0;

            string withholdingTable;

            withholdingList = TaxAtSourceMemoryStorage.Instance.GetOrAddEntry(year).GetCanton(shortnameCanton);
            // The child count is capped at the canton's MaxChildren, so codes are only built for
            // child counts the canton publishes.
            numberOfChildrenToConsider = Math.Min(numChildren, withholdingList.MaxChildren);
            if (civilStatus == EnmPartnership.Married || civilStatus == EnmPartnership.RegisteredPartnership)
            {
                // Geneva before 2014 never uses the double-earner table C; those married couples
                // get table B instead.
                if (isDoubleEarner && (shortnameCanton != "GE" || year >= 2014))
                {
                    withholdingTable = "C";
                    // Before 2014, table C was split by gender. The principal earner takes the
                    // male variant, and the secondary earner takes the female variant with no
                    // children counted.
                    if (year < 2014)
                    {
                        if (isPrincipalEarner)
                        {
                            genderType = enmTasGenderType.male;
                        }
                        else
                        {
                            genderType = enmTasGenderType.female;
                            numberOfChildrenToConsider = 0;
                        }
                    }
                }
                else
                {
                    withholdingTable = "B";
                }
            }
            else if (numChildren > 0)
            {
                // Unmarried people with children use a canton-specific code before 2014 and table
                // H from 2014 on.
                withholdingTable = year < 2014 ? withholdingList.UnmarriedChildrenTariffCode : "H";
            }
            else
            {
                withholdingTable = "A";
            }

            string denominationChar;
            // The denomination suffix changes form by year. Before 2014 it is "+" or "d"; from
            // 2014 on it is "Y" or "N".
            if (withholdingList.HasDenomination(denomination))
                denominationChar = year < 2014 ? "+" : "Y";
            else
                denominationChar = year < 2014 ? "d" : "N";

            QstCantonTariff withholdingTariff = null;
            // Secondary jobs use table D with zero children only up to
            // MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION. From then on, isSecondaryJob has no
            // effect in this method.
            if (isSecondaryJob && year < MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION)
            {
                withholdingTable = "D";
                numberOfChildrenToConsider = 0;
                // Before 2014, the D code is tried first without a denomination character and then
                // with "+".
                denominationChar = year < 2014 ? "" : denominationChar;
                withholdingTariff = withholdingList.FindTariffByCode(withholdingTable + numberOfChildrenToConsider + denominationChar);
                if (withholdingTariff == null && year < 2014)
                {
                    denominationChar = "+";
                    withholdingTariff = withholdingList.FindTariffByCode(withholdingTable + numberOfChildrenToConsider + denominationChar);
                }

                if (withholdingTariff != null && year < 2014)
                    genderType = enmTasGenderType.all;
            }

            // The simplified procedure uses table E with zero children from 2014 on. Because this
            // runs after the D block, E overrides D when both flags are set.
            if (isSimplified && year >= 2014)
            {
                withholdingTable = "E";
                numberOfChildrenToConsider = 0;
                withholdingTariff = withholdingList.FindTariffByCode(withholdingTable + numberOfChildrenToConsider + denominationChar);
            }

            // Cross-border commuter handling runs last and replaces any tariff found by the D or E
            // blocks.
            if (isCrossBorderCommuter)
            {
                if (year < 2014)
                {
                    // Before 2014, commuter tariffs are the table letter plus "0 GD" or "0+GD",
                    // regardless of child count or denomination.
                    withholdingTariff = withholdingList.FindTariffByCode(withholdingTable + "0 GD");
                    withholdingTariff ??= withholdingList.FindTariffByCode(withholdingTable + "0+GD");
                    if (withholdingTariff != null)
                    {
                        genderType = enmTasGenderType.all;
                    }
                }
                else if (year < MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION)
                {
                    // When no origin country is given, TI, GR and VS default to Italy and all
                    // other cantons default to Germany.
                    if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.NotDefined)
                    {
                        var shortnameCantonCheck = shortnameCanton;
                        if ((shortnameCantonCheck == "TI") || (shortnameCantonCheck == "GR") || (shortnameCantonCheck == "VS"))
                        {
                            crossBorderCommuterCountry = EnmCrossBorderCummuterOrigin.Italy;
                        }
                        else
                        {
                            crossBorderCommuterCountry = EnmCrossBorderCummuterOrigin.Germany;
                        }
                    }

                    // In this year range, Italian commuters use F for every table. German
                    // commuters map A, B, C, D and H to L, M, N, O and P. Any other table leaves
                    // the code empty, so the ordinary table is kept.
                    var tarifCode = string.Empty;
                    if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.Italy)
                    {
                        tarifCode = "F";
                    }
                    else if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.Germany)
                    {
                        switch (withholdingTable)
                        {
                            case "A":
                                {
                                    tarifCode = "L";
                                    break;
                                }

                            case "B":
                                {
                                    tarifCode = "M";
                                    break;
                                }

                            case "C":
                                {
                                    tarifCode = "N";
                                    break;
                                }

                            case "D":
                                {
                                    tarifCode = "O";
                                    break;
                                }

                            case "H":
                                {
                                    tarifCode = "P";
                                    break;
                                }
                        }
                    }

                    // The commuter table letter is used only if a tariff with that code exists for
                    // the current child count and denomination. Otherwise the ordinary table
                    // letter is kept.
                    if (withholdingList.FindTariffByCodeAndGender(tarifCode + numberOfChildrenToConsider + denominationChar, genderType) != null)
                    {
                        withholdingTable = tarifCode;
                    }

                    withholdingTariff = withholdingList.FindTariffByCodeAndGender(withholdingTable + numberOfChildrenToConsider + denominationChar, genderType);
                }
                else
                {
                    // From MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION on, German commuters map A,
                    // B, C, G and H to L, M, N, Q and P. Italian commuters get R, S, T or U only
                    // in TI.
                    var tarifCode = string.Empty;
                    var isFrenchCommuterTariff = false;
                    if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.Germany)
                    {
                        switch (withholdingTable)
                        {
                            case "A":
                                {
                                    tarifCode = "L";
                                    break;
                                }

                            case "B":
                                {
                                    tarifCode = "M";
                                    break;
                                }

                            case "C":
                                {
                                    tarifCode = "N";
                                    break;
                                }

                            case "G":
                                {
                                    tarifCode = "Q";
                                    break;
                                }

                            case "H":
                                {
                                    tarifCode = "P";
                                    break;
                                }
                        }
                    }
                    else if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.Italy)
                    {
                        if (shortnameCanton == "TI")
                        {
                            switch (withholdingTable)
                            {
                                case "A":
                                    {
                                        tarifCode = "R";
                                        break;
                                    }

                                case "B":
                                    {
                                        tarifCode = "S";
                                        break;
                                    }

                                case "C":
                                    {
                                        tarifCode = "T";
                                        break;
                                    }

                                case "H":
                                    {
                                        tarifCode = "U";
                                        break;
                                    }
                            }
                        }
                    }

                    // French commuters in a canton listed in cantonList get the fixed "SFN"
                    // tariff, compared case-insensitively, and skip the code mapping below. French
                    // commuters in any other canton fall through to the ordinary table.
                    if (crossBorderCommuterCountry == EnmCrossBorderCummuterOrigin.France)
                    {
                        if (cantonList.FirstOrDefault(x => string.Equals(x, shortnameCanton, StringComparison.OrdinalIgnoreCase)) != null)
                        {
                            withholdingTariff = withholdingList.FindTariffByCodeAndGender("SFN", genderType);
                            isFrenchCommuterTariff = true;
                        }
                    }

                    if (!isFrenchCommuterTariff)
                    {
                        if (withholdingList.FindTariffByCodeAndGender(tarifCode + numberOfChildrenToConsider + denominationChar, genderType) != null)
                        {
                            withholdingTable = tarifCode;
                        }

                        withholdingTariff = withholdingList.FindTariffByCodeAndGender(withholdingTable + numberOfChildrenToConsider + denominationChar, genderType);
                    }
                }
            }

            // Fallbacks run in a fixed order. First the requested child count is tried, then fewer
            // children. Next, from MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION on, the "Y"
            // denomination replaces "N". For years before 2014, a final attempt drops the
            // denomination character.
            withholdingTariff ??=
                FindTariffByChildCount(numberOfChildrenToConsider, withholdingList, withholdingTable, denominationChar,
                    genderType);

            // Only from MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION on does a missing non-church
            // ("N") tariff fall back to the church ("Y") variant of the same table.
            if (withholdingTariff == null && (year >= MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION && denominationChar == "N"))
            {
                withholdingTariff = FindTariffByChildCount(numberOfChildrenToConsider, withholdingList, withholdingTable, "Y",
                    genderType);
            }

            if (withholdingTariff == null && year < 2014)
            {
                withholdingTariff = FindTariffByChildCount(numberOfChildrenToConsider, withholdingList, withholdingTable,
                    string.Empty,
                    genderType);
            }

            if (withholdingTariff == null)
                return null;

            // The result is the tariff's CantonName followed by the first letter of the gender
            // name ("m" or "f") when the lookup was gender-specific. TaxesWithholding depends on
            // exactly this suffix to restore the gender.
            return withholdingTariff.CantonName +
                   (genderType != enmTasGenderType.all
                       ? genderType.ToString().Substring(0, 1)
                       : string.Empty);
        }

        /// <summary>
        ///     Calculates taxes.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <param name="tariff">
        ///     <see cref="string" />
        /// </param>
        /// <param name="grossWages">
        ///     <see cref="decimal" />.
        /// </param>
        /// <returns>
        ///     <see cref="decimal" />.
        /// </returns>
        public decimal TaxesWithholding(int year, string shortnameCanton, string tariff,
            decimal grossWages)
        {
            // Zero or negative wages return zero before any tariff is looked up, so an invalid or
            // null tariff is not reported for such wages.
            if (grossWages <= 0.0m)
                return 0.0m;
            // The tariff string may end in a gender letter, "m" or "f", as appended by
            // TaxesWithholdingTariff; that suffix is stripped here and turned back into a gender
            // filter so the same code can be looked up again. Any other ending means the tariff
            // applies to all genders.
            enmTasGenderType n;
            // Trimming comes before the suffix check so that trailing whitespace cannot hide the
            // gender letter.
            tariff = tariff.Trim();
            switch (tariff.EndsWith("m"))
            {
                case true:
                {
                    n = enmTasGenderType.male;
                    tariff = tariff.Substring(0, tariff.Length - 1);
                    break;
                }

                default:
                {
                    switch (tariff.EndsWith("f"))
                    {
                        case true:
                        {
                            n = enmTasGenderType.female;
                            tariff = tariff.Substring(0, tariff.Length - 1);
                            break;
                        }

                        default:
                        {
                            n = enmTasGenderType.all;
                            break;
                        }
                    }

                    break;
                }
            }

            var list = TaxAtSourceMemoryStorage.Instance.GetOrAddEntry(year).GetCanton(shortnameCanton);
            var withholdingTaxTariff = n != enmTasGenderType.all
                ? list.FindTariffByCodeAndGender(tariff, n)
                : list.FindTariffByCode(tariff);
            // An unknown code is an error here, unlike in TaxesWithholdingTariff, which returns
            // null when nothing matches.
            if (withholdingTaxTariff == null)
                throw new InvalidOperationException("Tax tariff '" + tariff + "' is invalid (canton " +
                    shortnameCanton + ")");
            return withholdingTaxTariff.CalculateWithholding(grossWages);
        }

        /// <summary>
        ///     Displays a list of tax schedules.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <param name="n">
        ///     <see cref="int" />
        /// </param>
        /// <returns>
        ///     <see cref="string" />
        /// </returns>
        public string TaxesWithholdingTariffList(int year, string shortnameCanton, int n)
        {
            var list = TaxAtSourceMemoryStorage.Instance.GetOrAddEntry(year).GetCanton(shortnameCanton);
            if (n < 0)
                return string.Join(";",
                           list.Tariffs.Select(
                               x => x.CantonName)) +
                       ";";
            // A negative n returns every tariff name joined by ";" with a trailing ";". Otherwise
            // n indexes into Tariffs and throws when it is out of range.
            return list.Tariffs[n].CantonName;
        }

        /// <summary>
        ///     Displays all tax schedules.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <returns>
        ///     <see cref="List{String}" />
        /// </returns>
        public List<string> AllTaxesWithholdingTariffs(int year, string shortnameCanton)
        {
            // Unnamed tariffs are skipped here, unlike in TaxesWithholdingTariffList.
            return TaxAtSourceMemoryStorage.Instance.GetOrAddEntry(year).GetCanton(shortnameCanton)
                .Tariffs
                .Where(x =>
                    !string.IsNullOrWhiteSpace(x.CantonName))
                .Select(x => x.CantonName)
                .ToList();
        }

        /// <summary>
        ///     Checks if income needs to be adjusted.
        /// </summary>
        /// <param name="year">
        ///     <see cref="int" />
        /// </param>
        /// <param name="shortnameCanton">
        ///     <see cref="string" />
        /// </param>
        /// <returns>
        ///     <see cref="bool" />
        /// </returns>
        public bool TaxesWithholdingAnnualAdjustment(int year, string shortnameCanton)
        {
            return TaxAtSourceMemoryStorage.Instance.GetOrAddEntry(year).GetCanton(shortnameCanton)
                .YearBalancing;
        }

        #endregion
    }
}
