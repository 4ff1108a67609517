/*
 * Builds the pension and risk analysis for a scenario and the first-pillar figures behind it.
 * Calculate runs CheckInput first and then creates a result for the leading person, plus one for
 * the second person when that is requested. For each requested event group (retirement,
 * disability, death) it runs one calculator per analysed person and keeps every event that comes
 * back. OasiBasicPensionCalculation chains its steps: a benefit calculator per person, then the
 * missing-years results, then the relevant incomes, then the first pillar, and it gathers them
 * into one result object. CalculateFutureCapital projects capital to a withdrawal date, using
 * 360-day simple interest for part-years and a financial library for the whole years between.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.DetailCalculations.FirstPillar;
using Providence.Calculation.Logic.Helper;
using Providence.Calculation.Logic.Logic.Oasi;

namespace Providence.Calculation.Logic
{
    /// <summary>
    /// Holds no state of its own, so every call depends only on its arguments.
    /// </summary>
    public static class ProvidenceAnalysis
    {
        /// <summary>
        /// The dates passed to each calculator are cut to their date part, so any time of day in
        /// the scenario has no effect on which calculator runs or what it receives.
        /// </summary>
        public static ProvidenceResult Calculate(Scenario scenario, ProvidenceSettings settings)
        {
            // Validation must come first, because the steps below read scenario.Family and both
            // persons without checking them for null.
            CheckInput(scenario, settings);
            var result = new ProvidenceResult()
                         {
                             PersonLeading = new PersonResult()
                                             {
                                                 Events = new Collection <Event>()
                                             }
                         };
            // PersonSecond is created only under this flag, and the second-person branches below
            // test the same flag, so result.PersonSecond is never null where events are added to
            // it.
            if (settings.AnalyseSecond)
            {
                result.PersonSecond = new PersonResult()
                                      {
                                          Events = new Collection<Event>()
                                      };
            }

            // The masked test passes only when every bit of EventType.Retirement is set in
            // EventsToAnalyse, so other requested flags do not block it.
            if (EventType.Retirement == (scenario.EventsToAnalyse & EventType.Retirement))
            {
                if (settings.AnalyseLeading)
                {
                    // Each branch passes true to Calculate for the leading person and false for
                    // the second person, with the matching person from the family.
                    var part = new BenefitCalculator(EventCategoryType.Retirement
                                              , EventType.Retirement
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonLeading
                                              , settings);
                    var ev = part.Calculate(true);
                    // A null event is skipped, so a person's Events collection can stay empty even
                    // though the event was requested.
                    if (null != ev)
                    {
                        result.PersonLeading.Events.Add(ev);
                    }
                }

                // The second person is analysed only when AnalyseSecond is set, whatever the
                // partnership type.
                if (settings.AnalyseSecond)
                {
                    var part = new BenefitCalculator(EventCategoryType.Retirement
                                              , EventType.Retirement
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonSecond
                                              , settings);
                    var ev = part.Calculate(false);
                    if (null != ev)
                    {
                        result.PersonSecond.Events.Add(ev);
                    }
                }
            }

            // Disability by illness and by accident are handled together in one analysis, which
            // receives both flags whichever of them was requested.
            if ((EventType.DisabilityIllness == (scenario.EventsToAnalyse & EventType.DisabilityIllness)) ||
                (EventType.DisabilityAccident == (scenario.EventsToAnalyse & EventType.DisabilityAccident)))
            {
                if (settings.AnalyseLeading)
                {
                    // BenefitAnalysis is given the combined EventType.Disability and the
                    // Disability category, so the waiting period in the settings applies to this
                    // branch.
                    var part = new BenefitAnalysis(EventCategoryType.Disability
                                              , EventType.Disability
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonLeading
                                              , settings);
                    var ev = part.Calculate(true);
                    if (null != ev)
                    {
                        result.PersonLeading.Events.Add(ev);
                    }
                }

                // Uses the same inputs as the leading-person branch, except for the person and the
                // false flag.
                if (settings.AnalyseSecond)
                {
                    var part = new BenefitAnalysis(EventCategoryType.Disability
                                              , EventType.Disability
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonSecond
                                              , settings);
                    var ev = part.Calculate(false);
                    if (null != ev)
                    {
                        result.PersonSecond.Events.Add(ev);
                    }
                }
            }

            // Death by illness and by accident share one analysis, which receives both flags.
            if (EventType.DeathIllness == (scenario.EventsToAnalyse & EventType.DeathIllness)
                || EventType.DeathAccident == (scenario.EventsToAnalyse & EventType.DeathAccident))
            {
                if (settings.AnalyseLeading)
                {
                    // Death uses PensionBenefitAnalysis, while retirement uses BenefitCalculator
                    // and disability uses BenefitAnalysis.
                    var part = new PensionBenefitAnalysis(EventCategoryType.Death
                                              , EventType.Death
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonLeading
                                              , settings);
                    var ev = part.Calculate(true);
                    if (null != ev)
                    {
                        result.PersonLeading.Events.Add(ev);
                    }
                }

                // Built the same way as the leading-person death branch, with PersonSecond and
                // false.
                if (settings.AnalyseSecond)
                {
                    var part = new PensionBenefitAnalysis(EventCategoryType.Death
                                              , EventType.Death
                                              , scenario.DateOfAnalysis.Date
                                              , scenario.EndDateOfAnalysis.Date
                                              , scenario.Family
                                              , scenario.Family.PersonSecond
                                              , settings);
                    var ev = part.Calculate(false);
                    if (null != ev)
                    {
                        result.PersonSecond.Events.Add(ev);
                    }
                }
            }

            // Each person gets at most one event per group, added in the order retirement,
            // disability, death, so the result holds no more than three events per person.
            return result;
        }

        /// <summary>
        /// Reports every failed check as a NotSupportedException and stops at the first one. It
        /// returns nothing when all checks pass.
        /// </summary>
        private static void CheckInput(Scenario scenario, ProvidenceSettings settings)
        {
            if (null == scenario)
            {
                throw new NotSupportedException("scenario is null");
            }
            if (null == settings)
            {
                throw new NotSupportedException("settings is null");
            }
            if (null == scenario.Family)
            {
                throw new NotSupportedException("family is null");
            }

            // The leading person is required only when AnalyseLeading is set; otherwise it may be
            // null.
            if (settings.AnalyseLeading)
            {
                if (null == scenario.Family.PersonLeading)
                {
                    throw new NotSupportedException("PersonLeading is null");
                }
            }

            // This check runs after the person check above, so PersonLeading is already known to
            // be non-null when AnalyseLeading is set.
            if (settings.AnalyseLeading)
            {
                if (null == scenario.Family.PersonLeading.Providence)
                {
                    throw new NotSupportedException("PersonLeading.Providence is null");
                }
            }

            // Both sides of this test compare against Marriage, so isMarriage is true only for
            // that one partnership value.
            bool isMarriage = scenario.Family.Partnership == PartnershipType.Marriage ||
                              scenario.Family.Partnership == PartnershipType.Marriage;
            // Marriage, a registered partnership or AnalyseSecond all require a complete second
            // person. When the partnership is Registered and AnalyseSecond is false, the inner
            // test throws, so those partnerships can only be analysed with the second person
            // included.
            if (isMarriage || scenario.Family.Partnership == PartnershipType.Registered || settings.AnalyseSecond)
            {
                if (!settings.AnalyseSecond)
                {

                    throw new NotSupportedException("Partnership is not marriage but scenario.AnalyseSecond is true");
                }
                // After the inner test, AnalyseSecond is known to be true here, so PersonSecond
                // and its Providence data must both be present.
                if (null == scenario.Family.PersonSecond)
                {
                    throw new NotSupportedException("PersonSecond is null but scenario.AnalyseSecond is true or partnership is married");
                }

                if (null == scenario.Family.PersonSecond.Providence)
                {
                    throw new NotSupportedException("PersonSecond.Providence is null but scenario.AnalyseSecond is true or partnership is married");
                }
            }

            // Only a marriage needs a marriage date; a registered partnership passes without one.
            if (isMarriage)
            {
                if (null == scenario.Family.DateOfMarriage)
                {
                    throw new NotSupportedException("DateOfMarriage is null but scenario.AnalyseSecond is true");
                }
            }
        }

        /// <summary>
        /// Full calculation of leading person and possibly second person's Oasi Pension.
        /// </summary>
        /// <param name="firstPillarParamLeading">First pillar parameters of leading person.</param>
        /// <param name="firstPillarParamSecond">First pillar parameters of second person (optional, if isSpouseActive).</param>
        /// <param name="partnership">Type of partnership.</param>
        /// <param name="dateOfMarriage">Beginning of marriage.</param>
        /// <param name="children">List of children.</param>
        /// <param name="dateOfAnalysis">Start date of analysis.</param>
        /// <param name="endDateOfAnalysis">End date of analysis (includes and occurrence in the future).</param>
        /// <param name="waitingPeriodInDays">Waiting time to start benefit payment.</param>
        /// <param name="dateOfBirthLeading">Date of birth of leading person.</param>
        /// <param name="dateOfBirthSpouse">Date of birth of spouse.</param>
        /// <param name="genderPerson">Gender of leading person.</param>
        /// <param name="genderSpouse">Gender of spouse.</param>
        /// <param name="isSpouseActive">Indicates whether spouse should be calculated, too.</param>
        /// <returns>Oasi pension result.</returns>
        public static ProvisionFirstPillarResult OasiBasicPensionCalculation(FirstPillarParameter firstPillarParamLeading
            , FirstPillarParameter firstPillarParamSecond
            , PartnershipType partnership
            , DateTime? dateOfMarriage
            , ICollection<Child> children
            , DateTime dateOfAnalysis
            , DateTime endDateOfAnalysis
            , int waitingPeriodInDays
            , DateTime dateOfBirthLeading
            , DateTime dateOfBirthSpouse
            , GenderType genderPerson
            , GenderType genderSpouse
            , bool isSpouseActive)
        {
            // -- missing years
            var missingYearsHelperP = new OasiBenefitCalculator(firstPillarParamLeading
                                                             , firstPillarParamSecond
                                                             , dateOfBirthLeading
                                                             , dateOfBirthSpouse
                                                             , dateOfMarriage
                                                             , children.ChildrenOf(true)
                                                             , dateOfAnalysis
                                                             , genderPerson
                                                             , genderSpouse
                                                             , true);
            // The spouse helper is built only when isSpouseActive. It swaps every leading and
            // spouse argument, takes the other set of children and ends with false, so the spouse
            // becomes the subject.
            var missingYearsHelperS = isSpouseActive
                                          ? new OasiBenefitCalculator(firstPillarParamSecond
                                                                   , firstPillarParamLeading
                                                                   , dateOfBirthSpouse
                                                                   , dateOfBirthLeading
                                                                   , dateOfMarriage
                                                                   , children.ChildrenOf(false)
                                                                   , dateOfAnalysis
                                                                   , genderSpouse
                                                                   , genderPerson
                                                                   , false)
                                          : null;
            // The leading result gets both helpers. The spouse helper may be null here when the
            // spouse is inactive.
            var missingCalculatorP = OasiCalculations.CalculateOasiResult(missingYearsHelperP
                                                        ,missingYearsHelperS
                                                        ,dateOfAnalysis
                                                        ,dateOfMarriage
                                                        ,firstPillarParamLeading
                                                        ,firstPillarParamSecond
                                                        ,dateOfBirthLeading
                                                        ,dateOfBirthSpouse);
            // Mirrors the leading call with the roles swapped. When the spouse is inactive it
            // stays null, and the later null-conditional reads depend on that.
            var missingCalculatorS = isSpouseActive ? OasiCalculations.CalculateOasiResult(missingYearsHelperS
                                                                       , missingYearsHelperP
                                                                       , dateOfAnalysis
                                                                       , dateOfMarriage
                                                                       , firstPillarParamSecond
                                                                       , firstPillarParamLeading
                                                                       , dateOfBirthSpouse
                                                                       , dateOfBirthLeading)
                                    : null;

            #region relevant incomes


            // --  relevant income
            var ri = OasiPensionCalculations.CalculateOasiIncomes(missingCalculatorP
                , missingCalculatorS
                , missingYearsHelperP
                , missingYearsHelperS
                , firstPillarParamLeading
                , firstPillarParamSecond
                , partnership
                , dateOfMarriage
                , dateOfAnalysis
                , genderPerson
                , genderSpouse
                , isSpouseActive
                , dateOfBirthLeading
                , dateOfBirthSpouse
                , children
                , true);


            // -- first pillar leading
            var firstPillarLeading = OasiPensionCalculations.CalculateFirstPillar(missingCalculatorP
                , missingCalculatorS
                , ri
                , firstPillarParamLeading
                , firstPillarParamSecond
                , partnership
                , dateOfMarriage
                , dateOfAnalysis
                , endDateOfAnalysis
                , waitingPeriodInDays
                , dateOfBirthLeading
                , dateOfBirthSpouse
                , genderPerson
                , genderSpouse
                , isSpouseActive
                , children
                , true);
            // --- first pillar spouse
            Collection<IndividualAccontEntryResult> ieL = missingYearsHelperP.GetEntryResults();
            // These defaults stand when the spouse is inactive: firstPillarSecond and riS stay
            // null, while ieS stays an empty collection rather than null.
            FirstPillar firstPillarSecond = null;
            OasiIncomes riS = null;
            ProvisionFirstPillarResult fpr;
            Collection<IndividualAccontEntryResult> ieS = new Collection<IndividualAccontEntryResult>();

            // The spouse's incomes must be calculated before the spouse's first pillar, which
            // consumes riS.
            if (isSpouseActive)
            {
                // Same call as the leading incomes with every leading and spouse argument swapped.
                // isSpouseActive is passed unchanged and is true here.
                riS = OasiPensionCalculations.CalculateOasiIncomes(missingCalculatorS
                                                      , missingCalculatorP
                                                      , missingYearsHelperS
                                                      , missingYearsHelperP
                                                      , firstPillarParamSecond
                                                      , firstPillarParamLeading
                                                      , partnership
                                                      , dateOfMarriage
                                                      , dateOfAnalysis
                                                      , genderSpouse
                                                      , genderPerson
                                                      , isSpouseActive
                                                      , dateOfBirthSpouse
                                                      , dateOfBirthLeading
                                                      , children
                                                      , false);
                // Same call as the leading first pillar with the roles swapped. It uses the
                // spouse's missing-years result and incomes.
                firstPillarSecond = OasiPensionCalculations.CalculateFirstPillar(missingCalculatorS, missingCalculatorP, riS, firstPillarParamSecond
                                                                          , firstPillarParamLeading
                                                                          , partnership
                                                                          , dateOfMarriage
                                                                          , dateOfAnalysis
                                                                          , endDateOfAnalysis
                                                                          , waitingPeriodInDays
                                                                          , dateOfBirthSpouse
                                                                          , dateOfBirthLeading
                                                                          , genderSpouse
                                                                          , genderPerson
                                                                          , isSpouseActive
                                                                          , children
                                                                          , false);
                // Reads the spouse helper's entry results after that helper has been through both
                // of the spouse's calculation steps.
                ieS = missingYearsHelperS.GetEntryResults();
                    }

            // MissingYearsLeading adds the years missing since 1979 and before 1979; for example 2
            // and 1 give 3. For an inactive spouse both operands are null, so MissingYearsSecond
            // is null rather than zero.
            fpr = new ProvisionFirstPillarResult()
                      {
                         FirstPillarLeading = firstPillarLeading
                       , FirstPillarSecond = firstPillarSecond
                       , IndividualAccountEducationalCreditsLeading = ieL
                       , IndividualAccountEducationalCreditsSecond = ieS
                       , MissingYearsLeading = missingCalculatorP.MissingSince1979 + missingCalculatorP.MissingBefore1979
                       , MissingYearsSecond = missingCalculatorS?.MissingSince1979 + missingCalculatorS?.MissingBefore1979
                      };

            // The disability-risk relevant income is reported as the income of today.
            fpr.RelevantIncomeTodayLeading = ri.RiskRelevantIncomeDisability;
            // With no spouse calculation riS is null, and this value and the spouse retirement
            // income below become null.
            fpr.RelevantIncomeTodaySecond = riS?.RiskRelevantIncomeDisability;
            fpr.RelevantIncomeRetirementLeading = ri.RetirementRelevantIncome;
            fpr.RelevantIncomeRetirementSecond = riS?.RetirementRelevantIncome;

            #endregion
            // The leading first pillar, the education-credit entries and both leading incomes are
            // always filled. The spouse values are null or empty when isSpouseActive is false.
            return fpr;
        }

        /// <summary>
        /// Calculation of future value of capital.
        /// </summary>
        /// <param name="capitalAtReportingDate">Capital at reporting date.</param>
        /// <param name="reportingDate">Date of reporting.</param>
        /// <param name="withdrawalDate">Date of withdrawal of pension.</param>
        /// <param name="yearlyPayment">Yearly payment to pension account.</param>
        /// <param name="interestRate">Assumed interest rate.</param>
        /// <returns></returns>
        public static decimal CalculateFutureCapital(decimal capitalAtReportingDate, DateTime reportingDate,
            DateTime withdrawalDate, decimal yearlyPayment, decimal interestRate)
        {
            // Interest is first accrued from the reporting date to the end of that year, or to the
            // withdrawal date when Min picks it.
            var endOfYear = new DateTime(reportingDate.Year, 12, 31);
            var endDate = endOfYear.Min(withdrawalDate);
            // Uses a 360-day count, and the cast to int drops any fraction of a day.
            var daysPart = (int)reportingDate.TotalDays360Difference(endDate);
            // Applies simple interest for that part of the year. For example, 100000 at rate 0.02
            // over 180 days becomes 100000 × (1 + 0.02 / 360 × 180) = 101000.
            var capital = capitalAtReportingDate * (decimal.One + interestRate / new decimal(360) * daysPart);
            // Counts the whole calendar years strictly between the reporting year and the
            // withdrawal year. Reporting year Y and withdrawal year Y+5 give 4, and withdrawal in
            // year Y+1 gives 0.
            var years = withdrawalDate.Year - 1 - reportingDate.Year;
            // A withdrawal in the reporting year itself gives -1 here. The part-year result is
            // then final, and no yearly payment is added.
            if (years < 0)
            {
                return capital;
            }

            // Compounds the part-year capital over the whole years with the yearly payment and
            // rate. The two false flags are passed unchanged to the library.
            var futureValueEndamount = LorroTia.EvriVia.Math.Financial.CalculateEndAmount(years, yearlyPayment, interestRate, capital, false, false);
            var firstDayOfWithdrawalyear = new DateTime(withdrawalDate.Year, 1, 1);
            // Counts 360-day days from the first day of the withdrawal year up to the withdrawal
            // date.
            var daysInWithdrawalYear = (int)firstDayOfWithdrawalyear.TotalDays360Difference(withdrawalDate);
            // One more yearly payment is added only when some days of the withdrawal year have
            // passed. A count of zero adds nothing.
            var later = daysInWithdrawalYear > 0 ? yearlyPayment : decimal.Zero;
            // Applies simple interest to the end amount plus that payment for the days in the
            // withdrawal year. With a count of zero the factor is 1, and the end amount is
            // returned as it is.
            return (futureValueEndamount + later) * (decimal.One + interestRate / new decimal(360) * daysInWithdrawalYear);
        }
    }
}
