/*
 * Builds the first pillar (OASI) figures for the leading person and, when the correction flag is
 * set, for a second person of a provision variant. For each person it builds a parameter object
 * from stored provision data, falling back to incomes projected from gross income when no income
 * value is stored. It then hands both parameter objects to a single basic pension calculation. The
 * public detail entry point maps that calculation's result into a UI detail result per person. The
 * mapping dispatches on the OASI calculation method to a simplified summary or to an individual
 * account summary; the latter classifies each account year (future, youth, single, in partnership)
 * and totals income and educational credits before and after the analysis year. No state is shared
 * between calls except the logger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation.Mapper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.DetailCalculations.FirstPillar;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using FirstPillarDetailResult = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar.FirstPillarDetailResult;
using OasiCalculationMethodType = LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar.ProvisionOasiCalculationMethodType;
using OasiIndividualAccountEntry = LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar.OasiIndividualAccountEntry;
using OasiSimplified = LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar.OasiSimplified;
using ProvisionBusinessObject = LorroTia.SelneRel.BusinessObjects.Provision.Provision;
using RetirementChildPension = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar.RetirementChildPension;
using RetirementPension = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar.RetirementPension;
using RetirementPensionType = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar.RetirementPensionType;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using Family = LorroTia.SelneRel.BusinessObjects.Family;
using Person = LorroTia.SelneRel.BusinessObjects.Person;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation
{
    /// <summary>
    /// Stateless static helper. The suppression covers the many `.Value` reads on nullable gender
    /// and date-of-birth fields, which throw InvalidOperationException when empty, so every person
    /// passed in needs both set.
    /// </summary>
    [SuppressMessage("ReSharper", "PossibleInvalidOperationException", Justification = "Reviewed. Suppression is OK here.")]
    internal static class FirstPillarProvisionCalculator
    {
        /// <summary>
        /// Used only to log an error right before an InvalidProvisionAnalysisCalculationException
        /// is thrown.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Calculates the first pillars of the persons.
        /// </summary>
        /// <param name="provisionVariant">The provision variant.</param>
        /// <param name="calculationResult">The calculation result.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        public static (LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.FirstPillar Leading, LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.FirstPillar Second) CalculateFirstPillars(
            LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant provisionVariant,
            Result.ProvisionVariantResult calculationResult,
            DateTime dateOfAnalysis,
            bool correction,
            int enterYear)
        {
            // Runs the same private calculation as the detail entry point; note that the private
            // overload takes the correction flag before the analysis date.
            ProvisionFirstPillarResult providenceCalcualtionResult =
                CalculateFirstPillarDetails(provisionVariant, correction, dateOfAnalysis, enterYear);
            // Only the two pillar results are returned; the missing years, relevant incomes and
            // educational credits in the calculation result are dropped here.
            return (providenceCalcualtionResult.FirstPillarLeading, providenceCalcualtionResult.FirstPillarSecond);
        }

        /// <summary>
        /// Calculates the first pillar details for the given provision variant.
        /// </summary>
        /// <param name="provisionVariant">The provision variant.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        public static (FirstPillarDetailResult LeadingPerson, FirstPillarDetailResult SecondPerson) CalculateFirstPillarDetails(
            LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant provisionVariant,
            DateTime dateOfAnalysis,
            bool correction,
            int enterYear)
        {
            // Runs the parameter building and the basic pension calculation once for both persons,
            // so the two mapped results below come from one shared calculation.
            ProvisionFirstPillarResult providenceDetailResult =
                CalculateFirstPillarDetails(provisionVariant, correction, dateOfAnalysis, enterYear);

            // The leading person is always mapped; the result is null when the leading provision
            // has no first pillar details.
            FirstPillarDetailResult resultLeadingPerson = MapToUiResult(provisionVariant, provisionVariant.Family.PersonLeading, provisionVariant.ProvisionLeading,
                providenceDetailResult.FirstPillarLeading, providenceDetailResult.IndividualAccountEducationalCreditsLeading,
                providenceDetailResult.MissingYearsLeading, providenceDetailResult.RelevantIncomeTodayLeading, providenceDetailResult.RelevantIncomeRetirementLeading, correction,
                provisionVariant.ProvisionLeading.OasiCalculationMethodType);
            // Stays null without correction, so callers must expect a null second element in the
            // tuple.
            FirstPillarDetailResult resultSecondPerson = null;
            if (correction)
            {
                // The flag is passed as true because this branch is only reached when correction
                // is set.
                resultSecondPerson = MapToUiResult(provisionVariant, provisionVariant.Family.PersonSecond, provisionVariant.ProvisionSecond,
                    providenceDetailResult.FirstPillarSecond, providenceDetailResult.IndividualAccountEducationalCreditsSecond,
                    providenceDetailResult.MissingYearsSecond, providenceDetailResult.RelevantIncomeTodaySecond, providenceDetailResult.RelevantIncomeRetirementSecond, true,
                    provisionVariant.ProvisionSecond.OasiCalculationMethodType);
            }

            return (resultLeadingPerson, resultSecondPerson);
        }

        /// <summary>
        /// Calculates the society before marriage within first pillar.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="family">The family.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        public static decimal? GetOasiIncomeBeforeMarriage(
            ProvisionBusinessObject provision,
            DateTime dateOfAnalysis,
            Family family,
            DateTime dateOfBirth)
        {

            // A value stored directly on the provision takes precedence over the one in the
            // simplified data; the null-conditional chain yields null when details or simplified
            // data are absent.
            decimal? incneBeforeMarriage = provision.OasiIncomeBeforeMarriage ?? provision.FirstPillarDetails?.SimplifiedData?.OasiIncomeBeforeMarriage;

            // An income is only projected when neither stored value exists.
            if (!incneBeforeMarriage.HasValue)
            {
                decimal? averageOasiIncome = EarnedIncomeResultBuilder.GetTotalGrossIncome(provision);
                if (!averageOasiIncome.HasValue)
                {
                    // Without gross income nothing can be projected; FirstPillarParameterFactory
                    // turns this null into 0.
                    return null;
                }

                // The first year that counts is the admission age plus the youth years, both
                // looked up for the analysis year.
                int maxNonBeneficialYear =
                    ProvidenceDataProvider.Instance.GetOasiAdmissionAge(dateOfAnalysis.Year) +
                    ProvidenceDataProvider.Instance.GetOasiNumYouthYears(dateOfAnalysis.Year);

                // For example, a person born in 1980 with a combined offset of 21 gets 2001 as the
                // first calendar year.
                int firstCalendarYear = dateOfBirth.AddYears(maxNonBeneficialYear).Year;
                // Uses the partnership start year, or the analysis year when there is none, capped
                // at the year before analysis; partnership since 2010 with analysis in 2024 gives
                // 2010, no partnership gives 2023.
                int lastCalendarYear = Math.Min(family.PartnershipSince.GetValueOrDefault(dateOfAnalysis).Year, dateOfAnalysis.Year - 1);

                // Averages the projected gross income over the years from firstCalendarYear to
                // lastCalendarYear, with the analysis date serving as both reference dates.
                incneBeforeMarriage =
                    IncomeProjection.ComputeAverageIncome(averageOasiIncome.Value, dateOfAnalysis, dateOfBirth, dateOfAnalysis, firstCalendarYear, lastCalendarYear);
            }

            return incneBeforeMarriage;
        }

        /// <summary>
        /// Calculates the society during marriage within first pillar.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="family">The family.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        public static decimal? GetOasiIncomeDuringMarriage(
            ProvisionBusinessObject provision,
            DateTime dateOfAnalysis,
            Family family,
            DateTime dateOfBirth)
        {
            // Same precedence as for income before marriage: the provision's own value, then the
            // simplified data.
            decimal? incomeDuringMarriage = provision.OasiIncomeDuringMarriage ?? provision.FirstPillarDetails?.SimplifiedData?.OasiIncomeDuringMarriage;

            // Without a partnership start date and without a stored value, null is returned and no
            // projection is made.
            if (!incomeDuringMarriage.HasValue && family.PartnershipSince.HasValue)
            {
                decimal? averageOasiIncome = EarnedIncomeResultBuilder.GetTotalGrossIncome(provision);
                if (!averageOasiIncome.HasValue)
                {
                    return null;
                }

                DateTime marriagedSince = family.PartnershipSince.Value;
                // Counts the years strictly after the start year up to the year before analysis;
                // married in 2015 with analysis in 2024 gives 2016 to 2023. The start year itself
                // belongs to the income before marriage.
                int firstRelevantYear = marriagedSince.Year + 1;
                int lastRelevantYear = dateOfAnalysis.Year - 1;

                incomeDuringMarriage = IncomeProjection.ComputeAverageIncome(averageOasiIncome.Value, dateOfAnalysis, dateOfBirth,
                    dateOfAnalysis, firstRelevantYear, lastRelevantYear);
            }

            return incomeDuringMarriage;
        }

        /// <summary>
        /// Calculates the society between analysis and retirement within first pillar.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="person">The person.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        public static decimal? GetOasiIncomeUntilRetirement(
            ProvisionBusinessObject provision,
            Person person,
            DateTime dateOfAnalysis)
        {
            // Same precedence rule as the two other income helpers.
            decimal? incomeUntilRetirement = provision.OasiIncomeUntilRetirement ?? provision.FirstPillarDetails?.SimplifiedData?.OasiIncomeUntilRetirement;
            if (!incomeUntilRetirement.HasValue)
            {
                decimal? averageOasiIncome = EarnedIncomeResultBuilder.GetTotalGrossIncome(provision);
                if (!averageOasiIncome.HasValue)
                {
                    return null;
                }

                // Reads gender and date of birth with `.Value`, so both must be set; the OASI
                // retirement date is determined for the analysis year.
                DateTime retirementDate = RetirementDateLogic.GetOasiRetirementDate(person.Gender.Value, person.DateOfBirth.Value, dateOfAnalysis.Year);
                // Unlike the other projections, this range starts with the analysis year itself
                // and runs through the retirement year.
                incomeUntilRetirement = IncomeProjection.ComputeAverageIncome(averageOasiIncome.Value, dateOfAnalysis, person.DateOfBirth.Value, dateOfAnalysis,
                    dateOfAnalysis.Year, retirementDate.Year);
            }

            return incomeUntilRetirement;
        }

        /// <summary>
        /// Calculates the retirement age.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="gender">The gender.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="year">The desired retirement age.</param>
        /// <param name="currentMonth">The desired retirement month.</param>
        public static (int Year, int Month) GetRetirementAgeAndMonth(
            DateTime dateOfAnalysis,
            GenderType gender,
            DateTime dateOfBirth,
            int year,
            int? currentMonth)
        {
            // A missing month becomes 0 and is then clamped to 0 through 11, so 14 becomes 11 and
            // -3 becomes 0.
            currentMonth = currentMonth.GetValueOrDefault();
            currentMonth = Math.Max(0, Math.Min(11, currentMonth.Value));

            // The maximal OASI age is checked first: a request beyond it is capped there.
            Providence.Calculation.Data.BusinessObjects.PensionAge maximalAge = RetirementDateLogic.GetMaximalOasiRetirementAge(dateOfAnalysis, gender, dateOfBirth);
            // Capped when the requested year lies past the maximum, or lies in the same year with
            // a month at or past the maximal month; with a maximum of 70 years 0 months, a request
            // of 71/3 or 70/0 returns 70/0.
            if (maximalAge.Year < year || (maximalAge.Year == year && maximalAge.Month <= currentMonth.Value))
            {
                return (maximalAge.Year, maximalAge.Month);
            }

            // A request below the minimal age is raised to it; with a minimum of 63 years 0
            // months, a request of 62/5 becomes 63/0.
            Providence.Calculation.Data.BusinessObjects.PensionAge minimalAge = RetirementDateLogic.GetMinimalOasiRetirementAge(dateOfAnalysis, gender, dateOfBirth);
            if (minimalAge.Year > year)
            {
                year = minimalAge.Year;
                currentMonth = minimalAge.Month;
            }
            else if (minimalAge.Year == year && minimalAge.Month >= currentMonth.Value)
            {
                currentMonth = minimalAge.Month;
            }

            // Converts the possibly adjusted age and month into a calendar date for the analysis
            // year, without further validation.
            DateTime retirementDate = RetirementDateLogic.GetRetirementDateWithoutValidation(gender, dateOfBirth, year, currentMonth, dateOfAnalysis.Year);
            // If that date already lies before the analysis date, the requested age can no longer
            // be reached.
            if (dateOfAnalysis > retirementDate)
            {
                // In that case the age is taken from the benefit start date derived from the
                // analysis date.
                DateTime pensionServiceDate = AgeLogic.GetBenefitStartDate(dateOfAnalysis);
                // The age in years and months on the day before benefit start is returned instead
                // of the request.
                Providence.Calculation.Data.BusinessObjects.PensionAge pesionAge = AgeLogic.GetAgeWithMonths(pensionServiceDate.AddDays(-1), dateOfBirth);
                return (pesionAge.Year, pesionAge.Month);
            }

            // The month is never null at this point because it was defaulted at the start.
            return (year, currentMonth.Value);
        }

        private static FirstPillarDetailResult MapToUiResult(
            ProvisionVariant provisionVariant,
            Person person,
            ProvisionBusinessObject provision,
            FirstPillar firstPillar,
            IList<IndividualAccontEntryResult> individualAccountEducationalCreditsPerson,
            int? missingYears,
            decimal? relevantIncomeTodayPerson,
            decimal? relevantIncomeRetirementPerson,
            bool correction,
            OasiCalculationMethodType oasiCalculationMethodType)
        {
            // Returns null when the provision has no first pillar details, without looking at the
            // calculation result.
            FirstPillarDetailResult firstPillarDetailResult = null;
            if (provision.FirstPillarDetails != null)
            {

                // Copies the pension figures from the calculation result; firstPillar must be
                // non-null whenever details exist.
                firstPillarDetailResult = new FirstPillarDetailResult
                {
                    Id = provision.FirstPillarDetails.Id,
                    BasePensionRisk = firstPillar.RiskBasePension,
                    DisabilityPension = firstPillar.DisabilityPension,
                    DisabilityChildrenPension = firstPillar.DisabilityChildrenPension,
                    SurvivorsPension = firstPillar.SurvivorsPension,
                    OrphansPension = firstPillar.OrphansPension,
                    RetirementAge = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(person.Gender.GetValueOrDefault(), person.DateOfBirth?.Year, provisionVariant.DateOfAnalysis.Year, false, firstPillar.DesiredAgeOfRetirement),
                    RetirementMonth = firstPillar.DesiredMonthOfRetirement.GetValueOrDefault(),
                    RetirementPensions = firstPillar.RetirementPensions.Select(x => new RetirementPension()
                    {
                        BasePension = x.BasePension,
                        EndDate = x.EndDate,
                        ForSpouse = x.ForSpouse,
                        Pension = x.Pension,
                        PensionType = x.PensionType == LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.RetirementPensionType.Old ? RetirementPensionType.Old : RetirementPensionType.New,
                        StartDate = x.StartDate
                    }).ToList(),
                    RetirementChildrenPensions = firstPillar.RetirementChildrenPensions.Select(x => new RetirementChildPension()
                    {
                        StartDate = x.StartDate,
                        EndDate = x.EndDate,
                        ForSpouse = x.ForSpouse,
                        Pension = x.Pension,
                        BasePension = x.BasePension,
                        RelevantIncome = x.RelevantIncome
                    }).ToList()
                };

                // The three simplified methods share one summary; only the individual account
                // method uses the per-year credits, missing years and relevant incomes from the
                // calculation.
                switch (oasiCalculationMethodType)
                {
                    case OasiCalculationMethodType.AverageIncome:
                    case OasiCalculationMethodType.MinimalIncome:
                    case OasiCalculationMethodType.MaximalIncome:
                        firstPillarDetailResult.OasiSimplifiedResult =
                            CalculateOasiSimplifiedResult(provision, person.DateOfBirth.Value, provisionVariant.DateOfAnalysis.Year);
                        break;
                    case OasiCalculationMethodType.IndividualAccount:
                        firstPillarDetailResult.OasiIndividualAccountResult =
                            CalculateOasiIndividualAccountResult(
                                provision,
                                person.DateOfBirth.Value,
                                provisionVariant,
                                individualAccountEducationalCreditsPerson,
                                missingYears,
                                relevantIncomeTodayPerson,
                                relevantIncomeRetirementPerson);
                        break;
                    // Any other method value is logged and rejected with an exception instead of
                    // returning a partial result.
                    default:
                        Logger.ErrorFormat("Cannot calculate first pillar details, oasi calculation method '{0}' is invalid", oasiCalculationMethodType);
                        throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextInvalidOasiCalculationMethodType);
                }
            }

            return firstPillarDetailResult;
        }

        /// <summary>
        /// Creates attributes of <see cref="FirstPillarParameter"/> from provision.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="person">The person.</param>
        private static FirstPillarParameter FirstPillarParameterFactory(
            LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant provisionVariant,
            Person person,
            LorroTia.SelneRel.BusinessObjects.Provision.Provision provision,
            OasiCalculationMethodType oasiCalculationMethod)
        {
            // Incomes that cannot be determined are passed on as 0 instead of null.
            FirstPillarParameter firstPillarParameter = new FirstPillarParameter
            {
                OasiCalculation = oasiCalculationMethod,
                IncomeBeforeMarriage = GetOasiIncomeBeforeMarriage(provision, provisionVariant.DateOfAnalysis, provisionVariant.Family, person.DateOfBirth.Value).GetValueOrDefault(),
                IncomeUntilRetirement = GetOasiIncomeUntilRetirement(provision, person, provisionVariant.DateOfAnalysis).GetValueOrDefault(),
                IncomeDuringMarriage = GetOasiIncomeDuringMarriage(provision, provisionVariant.DateOfAnalysis, provisionVariant.Family, person.DateOfBirth.Value).GetValueOrDefault()
            };

            // Without first pillar details the parameter carries only the method and the three
            // incomes.
            if (provision.FirstPillarDetails != null)
            {
                // The desired age is only set when one is stored; otherwise the parameter keeps
                // its own default.
                if (provision.FirstPillarDetails.RetirementAge.HasValue)
                {
                    firstPillarParameter.DesiredAgeOfRetirement = provision.FirstPillarDetails.RetirementAge.Value;
                }
                // A stored month wins; otherwise the month of the benefit retirement age is used.
                if (provision.FirstPillarDetails.RetirementMonth.HasValue)
                {
                    firstPillarParameter.DesiredMonthOfRetirement = provision.FirstPillarDetails.RetirementMonth.Value;
                }
                else
                {
                    // The provider takes a male flag; a missing gender compares unequal to Male
                    // and is treated as not male.
                    firstPillarParameter.DesiredMonthOfRetirement = ProvidenceDataProvider.Instance
                        .GetBenefitRetirementAge(person.Gender == GenderType.Male,
                            person.DateOfBirth.Value.Year, provisionVariant.DateOfAnalysis.Year)
                        .Month;
                }

                // Simplified methods read their entry year, missing years and credit correction
                // from the simplified data.
                if (oasiCalculationMethod == OasiCalculationMethodType.AverageIncome ||
                    oasiCalculationMethod == OasiCalculationMethodType.MinimalIncome ||
                    oasiCalculationMethod == OasiCalculationMethodType.MaximalIncome)
                {
                    OasiSimplified simplifiedData = provision.FirstPillarDetails.SimplifiedData;
                    // A missing effective admission year becomes 0.
                    firstPillarParameter.OasiEntryYear = simplifiedData.AdmissionYearEffective.GetValueOrDefault();
                    firstPillarParameter.MissingSince1979 = simplifiedData.MissingYearsAfter1979;
                    firstPillarParameter.MissingBefore1979 = simplifiedData.MissingYearsBefore1979;
                    firstPillarParameter.AdditionalCreditItems = simplifiedData.CorrectionEducationalCredits.GetValueOrDefault();
                }
                else if (oasiCalculationMethod == OasiCalculationMethodType.IndividualAccount)
                {
                    // The effective admission year decides which account entries carry their
                    // amounts.
                    int? admissionYear = provision.FirstPillarDetails.IndividualAccountData.AdmissionYearEffective;
                    ICollection<OasiIndividualAccountEntry> individualAccountEntries =
                        provision.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries;

                    if (individualAccountEntries != null && individualAccountEntries.Any())
                    {
                        foreach (OasiIndividualAccountEntry item in individualAccountEntries)
                        {
                            // An entry keeps its amount and credit correction (nulls as 0) when no
                            // admission year is set or its year is at or after it.
                            if (!admissionYear.HasValue || admissionYear.Value <= item.Year)
                            {
                                firstPillarParameter.IndividualAccounts.Add(new IndividualAccount()
                                {
                                    Year = item.Year,
                                    Amount = item.Amount.GetValueOrDefault(),
                                    AdditionalCredits = item.CorrectionEducationalCredits.GetValueOrDefault()
                                });
                            }
                            else
                            {
                                // Earlier entries are still added, but with zero amount and
                                // credits, so every stored year stays present; with admission in
                                // 2005, a 2004 entry becomes 0/0.
                                firstPillarParameter.IndividualAccounts.Add(new IndividualAccount()
                                {
                                    Year = item.Year,
                                    Amount = 0,
                                    AdditionalCredits = 0
                                });
                            }
                        }
                    }

                    // Without an effective admission year the entry year is 0.
                    firstPillarParameter.OasiEntryYear = admissionYear.GetValueOrDefault();
                }

            }

            return firstPillarParameter;
        }

        /// <summary>
        /// Calculates the first pillar details for the given provision variant.
        /// </summary>
        /// <param name="provisionVariant">The provision variant.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        [SuppressMessage("ReSharper", "PossibleInvalidOperationException", Justification = "Reviewed. Suppression is OK here.")]
        private static ProvisionFirstPillarResult CalculateFirstPillarDetails(
            LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant provisionVariant,
            bool correction,
            DateTime dateOfAnalysis,
            int enterYear)
        {
            // The leading person's parameters are always built, from the leading provision and its
            // own calculation method.
            FirstPillarParameter firstPillarParameterLeading = FirstPillarParameterFactory(provisionVariant, provisionVariant.Family.PersonLeading, provisionVariant.ProvisionLeading, provisionVariant.ProvisionLeading.OasiCalculationMethodType);
            FirstPillarParameter firstPillarParameterSecond = null;
            if (correction)
            {
                // The second person is only included with correction; otherwise null is passed on
                // to the calculation.
                firstPillarParameterSecond = FirstPillarParameterFactory(provisionVariant, provisionVariant.Family.PersonSecond, provisionVariant.ProvisionSecond, provisionVariant.ProvisionSecond.OasiCalculationMethodType);
            }

            return CalculateOasiBasicPension(firstPillarParameterLeading, firstPillarParameterSecond, provisionVariant, correction, enterYear, dateOfAnalysis);
        }

        /// <summary>
        /// Runs the OASI basic pension calculation for the given parameters.
        /// </summary>
        /// <param name="firstPillarParameterLeading">The parameters of the leading person.</param>
        /// <param name="firstPillarParameterSecond">The parameters of the second person.</param>
        /// <param name="provisionVariant">The provision variant.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        private static ProvisionFirstPillarResult CalculateOasiBasicPension(
            FirstPillarParameter firstPillarParameterLeading,
            FirstPillarParameter firstPillarParameterSecond,
            LorroTia.SelneRel.BusinessObjects.Provision.ProvisionVariant provisionVariant,
            bool correction,
            int enterYear,
            DateTime dateOfAnalysis)
        {
            // Gender and date of birth of the leading person are read with `.Value` and must be
            // set.
            GenderType genderLeading = provisionVariant.Family.PersonLeading.Gender.Value;
            // Without correction no second person is read, and Male with the analysis date as date
            // of birth goes to the calculation together with correction = false.
            GenderType genderSecond = correction ? provisionVariant.Family.PersonSecond.Gender.Value : GenderType.Male;
            DateTime dateOfBirthLeading = provisionVariant.Family.PersonLeading.DateOfBirth.Value;
            DateTime dateOfBirthSecond = correction ? provisionVariant.Family.PersonSecond.DateOfBirth.Value : provisionVariant.DateOfAnalysis;
            // Children are mapped into the calculation's own child type before the call.
            List<Child> children = new ChildrenMapper().GetProvidenceChildren(provisionVariant.Family.Children);

            // Both the variant's analysis date and the separately passed analysis date are handed
            // to the calculation, next to partnership data, children and the entry year.
            ProvisionFirstPillarResult providenceCalcualtionResult = ProvidenceAnalysis.OasiBasicPensionCalculation(firstPillarParameterLeading, firstPillarParameterSecond, provisionVariant.Family.Partnership,
                provisionVariant.Family.PartnershipSince, children, provisionVariant.DateOfAnalysis, dateOfAnalysis, enterYear, dateOfBirthLeading,
                dateOfBirthSecond, genderLeading, genderSecond, correction);
            return providenceCalcualtionResult;
        }

        /// <summary>
        /// Calculates the OASI simplified result.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="currentYear">The current year.</param>
        private static OasiSimplifiedResult CalculateOasiSimplifiedResult(
            ProvisionBusinessObject provision,
            DateTime dateOfBirth,
            int currentYear)
        {
            // The simplified method needs simplified data; without it the calculation stops with
            // an exception.
            if (provision.FirstPillarDetails.SimplifiedData == null)
            {
                Logger.ErrorFormat("Cannot calculate first pillar details, caluculation method is simplified but the simplified data is missing");
                throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextOasiCalculationDataMissingForTypeSimplified);
            }

            // The admission year shown is the birth year plus the admission age for the given
            // year; missing years add up the counts before and after 1979.
            return new OasiSimplifiedResult
            {
                Id = provision.FirstPillarDetails.SimplifiedData.Id,
                AdmissionYear = dateOfBirth.Year + ProvidenceDataProvider.Instance.GetOasiAdmissionAge(currentYear),
                MissingYears = provision.FirstPillarDetails.SimplifiedData.MissingYearsBefore1979 + provision.FirstPillarDetails.SimplifiedData.MissingYearsAfter1979
            };
        }

        /// <summary>
        /// Calculates the OASI individual account result.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="provisionVariant">The provision variant.</param>
        /// <param name="individualAccountEducationalCredits">The result of the providence calculation related to individual account.</param>
        private static OasiIndividualAccountResult CalculateOasiIndividualAccountResult(
            ProvisionBusinessObject provision,
            DateTime dateOfBirth,
            ProvisionVariant provisionVariant,
            IList<IndividualAccontEntryResult> individualAccountEducationalCredits,
            int? missingYears,
            decimal? relevantIncomeToday,
            decimal? relevantIncomeRetirement)
        {
            // The individual account method needs account data; without it the calculation stops
            // with an exception.
            if (provision.FirstPillarDetails.IndividualAccountData == null)
            {
                Logger.ErrorFormat("Cannot calculate first pillar details, caluculation method is individual account but the individual account data is missing");
                throw new InvalidProvisionAnalysisCalculationException(Resources.Exception_message_IndividualAccountCalacultationMethodMissingData);
            }

            OasiIndividualAccountResult oasiIndividualAccountResult = new OasiIndividualAccountResult
            {
                Id = provision.FirstPillarDetails.IndividualAccountData.Id
            };
            // Collects one result per stored entry, in the stored order; the totals below look
            // results up by entry Id.
            System.Collections.ObjectModel.Collection<OasiIndividualAccountEntryResult> entryResults = new System.Collections.ObjectModel.Collection<OasiIndividualAccountEntryResult>();


            int? admissionYear = provision.FirstPillarDetails.IndividualAccountData.AdmissionYearEffective;
            // Each entry must have a row with the same year in the calculated credits, because the
            // helper uses First and throws otherwise.
            foreach (OasiIndividualAccountEntry oasiIndividualAccountEntry in provision.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries)
            {
                entryResults.Add(CalculateIndividualAcountEntryResult(
                    dateOfBirth,
                    provisionVariant,
                    oasiIndividualAccountEntry,
                    individualAccountEducationalCredits));
            }

            oasiIndividualAccountResult.OasiIndividualAccountEntryResults.AddRange(entryResults);
            // Entries before the analysis year count as up to today, further limited to the
            // admission year onward when one is set.
            List<OasiIndividualAccountEntry> accountEntriesToday = provision.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries.Where(x => x.Year < provisionVariant.DateOfAnalysis.Year).ToList();
            if (admissionYear != null)
            {
                accountEntriesToday = accountEntriesToday.Where(x => x.Year >= admissionYear).ToList();
            }
            // Sum over nullable amounts skips nulls and gives 0 for an empty list.
            oasiIndividualAccountResult.IncomeUntilTodayTotal = accountEntriesToday.Sum(x => x.Amount);
            oasiIndividualAccountResult.EducationalCreditsCorrectionUntilTodayTotal = accountEntriesToday.Sum(x => x.CorrectionEducationalCredits);

            // Calculated educational credits are added via the entry result with the same Id;
            // Single throws on a missing or duplicate Id.
            foreach (OasiIndividualAccountEntry oasiIndividualAccountEntry in accountEntriesToday)
            {
                OasiIndividualAccountEntryResult individualAcountEntryResult =
                    entryResults.Single(x => x.Id == oasiIndividualAccountEntry.Id);

                oasiIndividualAccountResult.EducationalCreditsUntilTodayTotal =
                    oasiIndividualAccountResult.EducationalCreditsUntilTodayTotal.GetValueOrDefault() + individualAcountEntryResult.EducationalCredits;
            }

            // Only results marked Future, meaning the analysis year or later, are searched for the
            // totals until retirement.
            List<OasiIndividualAccountEntryResult> oasiIndividualAccountEntryResults =
                 entryResults.Where(x => x.ItemMarkType == IKItemMarkType.Future).ToList();

            // Entries from the analysis year onward, with the same admission year limit as above.
            IEnumerable<OasiIndividualAccountEntry> entriesAfterToday = provision.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries.Where(x => x.Year >= provisionVariant.DateOfAnalysis.Year);
            if (admissionYear != null)
            {
                entriesAfterToday = entriesAfterToday.Where(x => x.Year >= admissionYear).ToList();

            }

            // Amounts and corrections add up with nulls as 0; the calculated credits come from the
            // matching future result.
            foreach (OasiIndividualAccountEntry entry in entriesAfterToday)
            {
                OasiIndividualAccountEntryResult oasiInvidualEntryResult = oasiIndividualAccountEntryResults.Single(x => x.Id == entry.Id);
                oasiIndividualAccountResult.EducationalCreditsCorrectionFromTodayUntilRetirementTotal =
                    oasiIndividualAccountResult.EducationalCreditsCorrectionFromTodayUntilRetirementTotal.GetValueOrDefault() + entry.CorrectionEducationalCredits.GetValueOrDefault();
                oasiIndividualAccountResult.IncomeFromTodayUntilRetirementTotal =
                    oasiIndividualAccountResult.IncomeFromTodayUntilRetirementTotal.GetValueOrDefault() + entry.Amount.GetValueOrDefault();
                oasiIndividualAccountResult.EducationalCreditsFromTodayUntilRetirementTotal =
                     oasiIndividualAccountResult.EducationalCreditsFromTodayUntilRetirementTotal.GetValueOrDefault() + oasiInvidualEntryResult.EducationalCredits;

            }

            // Missing years and the two relevant incomes come from the calculation and default to
            // 0.
            oasiIndividualAccountResult.MissingYears = missingYears.GetValueOrDefault();
            oasiIndividualAccountResult.RiskRelevantIncome = relevantIncomeToday.GetValueOrDefault();
            // Derived from the birth date and the admission age for the analysis year, not from
            // the stored effective admission year.
            oasiIndividualAccountResult.AdmissionYear = dateOfBirth.AddYears(ProvidenceDataProvider.Instance.GetOasiAdmissionAge(provisionVariant.DateOfAnalysis.Year)).Year;
            oasiIndividualAccountResult.RetirementRelevantIncome = relevantIncomeRetirement.GetValueOrDefault();

            return oasiIndividualAccountResult;

        }

        /// <summary>
        /// Calculates the individual acount entry results.
        /// </summary>
        /// <param name="oasiIndividualAccountEntry">The OASI individual account entry.</param>
        private static OasiIndividualAccountEntryResult CalculateIndividualAcountEntryResult(
            DateTime dateOfBirth,
            ProvisionVariant provisionVariant,
            OasiIndividualAccountEntry oasiIndividualAccountEntry,
            IList<IndividualAccontEntryResult> individualAccountEducationalCredits)
        {
            // Builds the row shown for one account year, keyed by the entry's Id so the totals can
            // find it.
            OasiIndividualAccountEntryResult individualAccountEntryResult = new OasiIndividualAccountEntryResult()
            {
                Id = oasiIndividualAccountEntry.Id
            };

            // Plain calendar difference without a birthday check; born in 1990 with entry year
            // 2020 gives 30.
            int age = oasiIndividualAccountEntry.Year - dateOfBirth.Year;
            // Takes the calculated credits of the first row with the same year; throws when the
            // calculation has no row for that year.
            decimal credits = individualAccountEducationalCredits.First(x => x.Year == oasiIndividualAccountEntry.Year).EducationalCredits;

            individualAccountEntryResult.Age = age;
            individualAccountEntryResult.EducationalCredits = credits;
            // The total adds the stored correction, with null counted as 0.
            individualAccountEntryResult.TotalEducationalCredits = credits + (oasiIndividualAccountEntry.CorrectionEducationalCredits ?? 0);
            // Passes the partnership type, the start year (null when unknown), the analysis year
            // and the birth year for classification.
            individualAccountEntryResult.ItemMarkType = CalculateItemMarkType(provisionVariant.Family.Partnership, provisionVariant.Family.PartnershipSince?.Year, provisionVariant.DateOfAnalysis.Year, oasiIndividualAccountEntry, dateOfBirth.Year);

            return individualAccountEntryResult;
        }

        /// <summary>
        /// Calculates the item mark type.
        /// </summary>
        /// <param name="partnershipType">Type of the partnership.</param>
        /// <param name="partnershipSinceYear">The partnership since year.</param>
        /// <param name="currentYear">The current year.</param>
        /// <param name="oasiIndividualAccountEntry">The OASI individual account entry.</param>
        /// <param name="yearOfBirth">The year of birth.</param>
        private static IKItemMarkType CalculateItemMarkType(PartnershipType partnershipType, int? partnershipSinceYear, int currentYear, OasiIndividualAccountEntry oasiIndividualAccountEntry, int yearOfBirth)
        {
            // The checks run in order, so a year at or after the analysis year is Future even if
            // it also falls in the youth years.
            IKItemMarkType ikItemMarkType;
            if (oasiIndividualAccountEntry.Year >= currentYear)
            {
                ikItemMarkType = IKItemMarkType.Future;
            }
            else if (oasiIndividualAccountEntry.Year < yearOfBirth + ProvidenceDataProvider.Instance.GetOasiAdmissionAge(currentYear) + ProvidenceDataProvider.Instance.GetOasiNumYouthYears(currentYear))
            {
                ikItemMarkType = IKItemMarkType.Youth;
            }
            else if (partnershipType != PartnershipType.Marriage && partnershipType != PartnershipType.Registered)
            {
                ikItemMarkType = IKItemMarkType.Single;
            }
            else if (!partnershipSinceYear.HasValue)
            {
                ikItemMarkType = IKItemMarkType.InPartnership;
            }
            else
            {
                // Only years strictly after the start year are in partnership; married in 2015,
                // the year 2015 is Single and 2016 is InPartnership, matching how the income
                // during marriage starts the year after the start.
                ikItemMarkType = partnershipSinceYear < oasiIndividualAccountEntry.Year ? IKItemMarkType.InPartnership : IKItemMarkType.Single;
            }

            return ikItemMarkType;
        }
    }
}
