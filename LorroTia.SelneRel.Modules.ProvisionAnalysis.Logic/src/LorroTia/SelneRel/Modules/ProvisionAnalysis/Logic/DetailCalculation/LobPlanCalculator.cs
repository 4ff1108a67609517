/*
 * Computes the LOB result of one pension plan for one employment: retirement capital and pension
 * at the regular, first desired and final desired retirement ages, disability, children's,
 * survivors' and orphans' pensions, death capitals and purchase ages. The public entry point
 * branches on the plan's registration type. One path resolves the plan definition against the
 * default mandatory plan of the analysis date and projects capitals through LobHelper. The other
 * copies the plan's registered figures and, when accident shares are missing, projects a
 * mandatory-only plan to fill them. The static salary helpers turn gross incomes into insured
 * salaries and are public, so they can be used on their own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation
{
    /// <summary>
    /// Provides calculation logic for LOB plans.
    /// </summary>
    public class LobPlanCalculator
    {
        #region Private Constants

        /// <summary>
        /// Logger for the declaring type. In this class it is written to only when
        /// CalculateInsuredSalary meets a salary definition type it has no case for, just before
        /// that method throws.
        /// </summary>
        private static readonly ILogger LOGGER = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private Constants

        /// <summary>
        /// Calculates the LOB plan benefits.
        /// </summary>
        /// <param name="lobPlan">The <see cref="LobPlan"/>.</param>
        /// <param name="employment">The <see cref="Employment"/>.</param>
        /// <param name="employmentResult">The <see cref="EmploymentResult"/>.</param>
        /// <param name="lobRetirementCapitalTotal">The LOB retirement capital total.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="person">The person.</param>
        /// <param name="disabilityWaitingPeriodInDays">The disability waiting period in days.</param>
        /// <returns>
        /// The result of the LOB plan benefits.
        /// </returns>
        public LobPlanResult CalculateLobPlanBenefits(LobPlan lobPlan, Employment employment, EmploymentResult employmentResult, decimal? lobRetirementCapitalTotal, DateTime dateOfAnalysis, Person person, int disabilityWaitingPeriodInDays)
        {
            // Both branches build a new result. The employment argument reaches only the
            // definition branch; the registered branch reads lobPlan.Employment instead. Purchases
            // and the employment id are added afterwards on every path, so neither private
            // calculator has to set them.
            LobPlanResult lobPlanResult;
            if (lobPlan.LobRegistrationType == LobRegistrationType.PlanDefinition)
            {
                lobPlanResult = this.CalculateLobPlanBenefitsByDefinition(dateOfAnalysis, lobPlan, employment, employmentResult, person, lobRetirementCapitalTotal, disabilityWaitingPeriodInDays);
            }
            else
            {
                lobPlanResult = this.CalculateRegisteredLobPlanBenefits(dateOfAnalysis, lobPlan, employmentResult, person, lobRetirementCapitalTotal, disabilityWaitingPeriodInDays);
            }

            // Starts as null so that a plan with no purchases reports TotalPurchases as null
            // rather than 0. The first purchase turns it into a number through GetValueOrDefault.
            // Example: purchases of 10,000 and 5,000 give 0 + 10,000 + 5,000 = 15,000.
            decimal? totalPurchases = null;
            foreach (LobPurchaseEntry purchase in lobPlan.Purchases)
            {
                // Converts the purchase's year range into ages. DateOfBirth is read with .Value
                // here, so a person without a birth date fails at this point only when the plan
                // has purchases.
                LobPurchaseResult purchaseResult = GetLobPurchaseResult(person.DateOfBirth.Value, purchase);
                lobPlanResult.PurchaseResults.Add(purchaseResult);
                totalPurchases = totalPurchases.GetValueOrDefault() + purchase.Purchase;
            }

            lobPlanResult.TotalPurchases = totalPurchases;
            // The id comes from the employment parameter, also on the registered path, where the
            // figures were computed from lobPlan.Employment.
            lobPlanResult.EmploymentId = employment.Id;
            return lobPlanResult;
        }

        /// <summary>
        /// Gets a value indicating whether [use retirement capital and not pension].
        /// </summary>
        public static bool UseRetirementCapitalAndNotPension(decimal retirementPension, decimal retirementCapital)
        {
            // True only when no pension is recorded at all and some capital exists. Pension 0 with
            // capital 5,000 gives true; pension 0 with capital 0, or any non-zero pension, gives
            // false. The comparison is exact, so even a tiny pension remainder counts as a
            // pension.
            return retirementPension == 0 && retirementCapital > 0;
        }

        /// <summary>
        /// Calculates the insured salary age total.
        /// </summary>
        public static decimal? CalculateInsuredSalaryAgeTotal(LobDetailResult lobDetailResult)
        {
            // Returns null when either the detail result or its plan list is missing, so callers
            // can tell "nothing to sum" from a real total. An empty list yields 0, because
            // Enumerable.Sum returns zero for an empty sequence. Example: two plans with insured
            // salaries of 40,000 and 25,000 give 65,000.
            if (lobDetailResult == null)
            {
                return null;
            }

            var lobPlanResults = lobDetailResult.LobPlanResults;
            if (lobPlanResults == null)
            {
                return null;
            }

            return lobPlanResults.Sum((LobPlanResult x) => x.InsuredSalaryAge);
        }

        /// <summary>
        /// Calculates the LOB plan benefits from the plan definition.
        /// </summary>
        private LobPlanResult CalculateLobPlanBenefitsByDefinition(DateTime dateOfAnalysis, LobPlan lobPlan, Employment employment, EmploymentResult employmentResult, Person person, decimal? lobRetirementCapitalTotal, int disabilityWaitingPeriodInDays)
        {
            // Precondition: a plan registered by definition must not carry the registered per-plan
            // values. This path derives insured salaries, the waiting period and the premium
            // waiver from the plan definition. If any of these values is set,
            // NotSupportedException is thrown before anything is calculated.
            if (lobPlan.InsuredSalaryAge.HasValue || lobPlan.InsuredSalaryRisk.HasValue || lobPlan.DisabilityPensionWaitingPeriodInDays.HasValue || lobPlan.HasPremiumWaiver.HasValue)
                throw new NotSupportedException("insured salary/conversion rate mandatory/disability waiting period are not support for lobRegistrationType");

            LobPlanResult lobPlanResult = new LobPlanResult
            {
                Id = lobPlan.Id,
            };

            GenderType gender = person.Gender.Value;
            DateTime dateOfBirth = person.DateOfBirth.Value;
            // The regular retirement date is computed with no desired age. Its age in whole years
            // is reported as RetirementAgeRegular and is the reference that decides below whether
            // a final step is needed.
            DateTime retirementDate = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, null);
            int retirementAge = AgeLogic.GetAge(retirementDate, dateOfBirth);

            DateTime? retirementDateFirst = null;
            int? retirementAgeFirst = null;

            PartialRetirement partRetirement = null;
            // A first desired retirement is modelled only when the employment has partial
            // retirements. The partial retirement with the earliest EmploymentFrom is picked. The
            // plan's own first desired age, when set, replaces that EmploymentFrom as both the age
            // and the input for the retirement date.
            if (employment.PartialRetirements.Any())
            {
                partRetirement = employment.PartialRetirements.OrderBy((PartialRetirement x) => x.EmploymentFrom).First();
                if (lobPlan.RetirementFirstDesiredAge.HasValue)
                {
                    retirementDateFirst = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, lobPlan.RetirementFirstDesiredAge);
                    retirementAgeFirst = lobPlan.RetirementFirstDesiredAge;
                }
                else
                {
                    retirementDateFirst = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, partRetirement.EmploymentFrom);
                    retirementAgeFirst = partRetirement.EmploymentFrom;
                }
            }

            DateTime? retirementDateFinal = null;
            int? retirementAgeFinal = null;
            // A final desired step exists when there is a first step, or when the employment's
            // final retirement age differs from the regular age. Example: regular age 65 and an
            // employment ending at 64 with no partial retirements give a final step at 64, after
            // ClampRetirementAge has been applied. Equal ages and no partial retirements leave
            // both final fields null and skip the final projection.
            if (retirementAgeFirst.HasValue || (retirementAge != employmentResult.FinalRetirementAge))
            {
                int retirementAgeLobFinal = lobPlan.RetirementFinalDesiredAge ?? employmentResult.FinalRetirementAge;
                retirementAgeLobFinal = LobCalculations.ClampRetirementAge(dateOfAnalysis, retirementAgeLobFinal);
                retirementDateFinal = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, retirementAgeLobFinal);
                retirementAgeFinal = retirementAgeLobFinal;
            }

            // Resolves the coordination deduction, salary limits, interest rates, conversion rates
            // and illness risk rates once. The result is stored on the plan result and feeds every
            // projection below.
            LobPlanDefinitionResult definition = CalculatePlanDefinition(dateOfAnalysis, lobPlan.PlanDefinition);
            lobPlanResult.PlanDefinitionResult = definition;

            // Salaries
            ICollection<IncomeFromAge> incomesMandatory = IncomeProjection.BuildEmploymentIncomes(person, employment, employmentResult, dateOfAnalysis, true);
            // The two income projections differ only in their last argument. The first list gives
            // the insured salary reported for the plan and feeds the first and final desired
            // steps. The second feeds the regular retirement step. Both are converted with the
            // plan's age salary type, the resolved age limit and the resolved coordination
            // deduction.
            ICollection<IncomeFromAge> incomesTotal = IncomeProjection.BuildEmploymentIncomes(person, employment, employmentResult, dateOfAnalysis, false);
            List<IncomeFromAge> insuredSalariesAgeMandatory = CalculateInsuredSalaries(dateOfAnalysis, incomesMandatory, lobPlan.PlanDefinition.SalaryDefinitionTypeAge, definition.SalaryDefinitionAge, definition.CoordinationDeduction);
            List<IncomeFromAge> insuredSalariesAgeTotal = CalculateInsuredSalaries(dateOfAnalysis, incomesTotal, lobPlan.PlanDefinition.SalaryDefinitionTypeAge, definition.SalaryDefinitionAge, definition.CoordinationDeduction);
            // The insured salary reported for the plan is the entry of the mandatory-based list
            // that GetLatestIncome selects for 31 December of the analysis year and the person's
            // birth date.
            DateTime endOfYear = new DateTime(dateOfAnalysis.Year, 12, 31);
            decimal insuredSalaryAge = IncomeProjection.GetLatestIncome(insuredSalariesAgeMandatory, dateOfBirth, endOfYear);
            lobPlanResult.InsuredSalaryAge = insuredSalaryAge;

            // Risk
            ICollection<IncomeFromAge> incomesRisk = IncomeProjection.BuildEmploymentIncomes(person, employment, employmentResult, dateOfAnalysis, false);
            // The risk salaries come from a projection built with the same arguments as
            // incomesTotal, but are converted with the risk salary type and risk limit, so the
            // risk basis can be capped differently from the savings basis. Its end-of-year value
            // is the base for every salary-based risk benefit and for both death capitals.
            List<IncomeFromAge> insuredSalariesRisk = CalculateInsuredSalaries(dateOfAnalysis, incomesRisk, lobPlan.PlanDefinition.SalaryDefinitionTypeRisk, definition.SalaryDefinitionRisk, definition.CoordinationDeduction);
            decimal insuredSalaryRisk = IncomeProjection.GetLatestIncome(insuredSalariesRisk, dateOfBirth, endOfYear);
            lobPlanResult.InsuredSalaryRisk = insuredSalaryRisk;

            // Existing capital is reported as the plan's registered mandatory plus supplementary
            // amounts, independent of any projection.
            lobPlanResult.ExistingCapitalTotal = lobPlan.ExistingCapitalMandatory + lobPlan.ExistingCapitalSupplementary;
            lobPlanResult.RetirementAgeRegular = retirementAge;
            lobPlanResult.RetirementFirstDesiredAge = retirementAgeFirst;
            lobPlanResult.RetirementFinalDesiredAge = retirementAgeFinal;

            // The first-step drawing rate comes from the plan or, when unset, from
            // GetMaxFirstLobRetirementDrawingRate for the employment. The regular and final steps
            // draw the whole capital (rate 1). Example: a first-step rate of 0.4 draws 40% and
            // carries the other 60% into the final step.
            decimal drawingRetirementBenefitsFirstDesiredRate = lobPlan.DrawingRetirementBenefitsFirstDesiredRate ?? ProvisionAnalysisCalculator.GetMaxFirstLobRetirementDrawingRate(employment);
            const decimal drawingRetirementBenefitsRegularDesiredRate = 1;
            lobPlanResult.DrawingRetirementBenefitsRegularDesiredRate = drawingRetirementBenefitsRegularDesiredRate;
            lobPlanResult.DrawingRetirementBenefitsFirstDesiredRate = drawingRetirementBenefitsFirstDesiredRate;
            const decimal drawingRetirementBenefitsFinalDesiredRate = 1;
            lobPlanResult.DrawingRetirementBenefitsFinalDesiredRate = drawingRetirementBenefitsFinalDesiredRate;
            lobPlanResult.HasPremiumWaiver = lobPlan.PlanDefinition.HasPremiumWaiver;

            // The flag is true for plans of type Supplementary. Below it zeroes the pre-retirement
            // incomes, the mandatory conversion rates and the mandatory risk capital of such a
            // plan.
            bool isOnlyMandatory = lobPlan.LobPlanType == LobPlanType.Supplementary;
            // The plan definition's waiting period takes precedence; the caller's value is only
            // the fallback.
            lobPlanResult.DisabilityPensionWaitingPeriodInDays = lobPlan.PlanDefinition.DisabilityPensionWaitingPeriodInDays ?? disabilityWaitingPeriodInDays;

            // These lists convert the raw income projections under the mandatory LOB rules for the
            // birth date and analysis date. They feed the mandatory-capital projections, while the
            // insured salary lists above use the plan's own salary definition.
            ICollection<IncomeFromAge> incomeFromAgeBeforeRetirementMandatory = LobHelper.GetInsuredSalariesAccordingToMandatoryLob(dateOfBirth, incomesMandatory, true, dateOfAnalysis);
            ICollection<IncomeFromAge> incomeFromAgeBeforeRetirementTotal = LobHelper.GetInsuredSalariesAccordingToMandatoryLob(dateOfBirth, incomesTotal, true, dateOfAnalysis);
            ICollection<IncomeFromAge> incomeFromAgeRisk = LobHelper.GetInsuredSalariesAccordingToMandatoryLob(dateOfBirth, incomesRisk, true, dateOfAnalysis);

            // A supplementary plan is modelled with zero incomes before retirement, so no new
            // savings accrue in the projections that use these lists.
            if (isOnlyMandatory)
            {
                incomeFromAgeBeforeRetirementMandatory.ForEach((IncomeFromAge x) => x.Income = decimal.Zero);
                incomeFromAgeBeforeRetirementTotal.ForEach((IncomeFromAge x) => x.Income = decimal.Zero);
                incomeFromAgeRisk.ForEach((IncomeFromAge x) => x.Income = decimal.Zero);
            }

            // The projected contributions always come from the default mandatory plan of the
            // analysis date, whatever the plan defines. The plan's own SavingContributions are
            // used only where a total or current-plan capital is projected.
            Collection<SavingContribution> savingContributionsProjected = LobPlanDefinitionMapper.MapSavingContributions(MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis).SavingContributions, () => new SavingContribution());

            // Conversion rate at regular retirement: the plan's override first, otherwise the
            // resolved definition rate, which CalculatePlanDefinition already defaults to 0 when
            // neither source has a value.
            decimal pensionConversionRateMandatoryAtRegularRetirement = lobPlan.PensionConversionRateMandatoryAtRegularRetirement ?? definition.ConversionRateMandatory;
            // Supplementary plans get a mandatory conversion rate of zero, so no mandatory pension
            // is derived from them at any retirement step.
            if (isOnlyMandatory)
                pensionConversionRateMandatoryAtRegularRetirement = 0;
            lobPlanResult.PensionConversionRateMandatoryAtRegularRetirement = pensionConversionRateMandatoryAtRegularRetirement;
            // The supplementary rate falls back to the definition and finally to 0, because the
            // definition result may leave it null.
            decimal pensionConversionRateSupplementaryAtRegularRetirement = lobPlan.PensionConversionRateSupplementaryAtRegularRetirement ?? (definition.ConversionRateSupplementary ?? 0);
            lobPlanResult.PensionConversionRateSupplementaryAtRegularRetirement = pensionConversionRateSupplementaryAtRegularRetirement;

            // A missing interest rate becomes 0, so that part of the capital is projected without
            // growth in the with-interest figures.
            decimal interestRateMandatory = definition.InterestRateMandatory ?? 0;
            decimal interestRateSupplementary = definition.InterestRateSupplementary ?? 0;

            // At retirement at regular retirement age
            lobPlanResult.RetirementBenefitsAtRegularRetirement = CalculateLobPlanRetirementBenefitsResultBase<LobPlanRetirementBenefitsResultRegular, TaxableCapitalResultAccidentInsurance>(dateOfAnalysis, lobPlan, gender, dateOfBirth, lobRetirementCapitalTotal, retirementDate, retirementDate, incomeFromAgeBeforeRetirementTotal, savingContributionsProjected, insuredSalariesAgeTotal, pensionConversionRateMandatoryAtRegularRetirement, pensionConversionRateSupplementaryAtRegularRetirement, interestRateMandatory, interestRateSupplementary, drawingRetirementBenefitsRegularDesiredRate, lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalSupplementary, lobPlan.ExistingCapitalSupplementary, lobPlan.ReportingDate);
            // The regular step above passes the regular retirement date as both the desired date
            // and the final employment date, uses the total-based incomes, takes every existing
            // capital straight from the plan and draws the whole capital. The locals below hold
            // the capital that the desired steps start from. Each begins at the plan's registered
            // amount and is overwritten with the undrawn remainder when a first step exists.
            decimal existingCapitalMandatory = lobPlan.ExistingCapitalMandatory;
            decimal existingCapitalCurrentPlanMandatory = lobPlan.ExistingCapitalMandatory;
            decimal existingCapitalMandatoryWithInterests = lobPlan.ExistingCapitalMandatory;
            decimal existingCapitalCurrentPlanMandatoryWithInterests = lobPlan.ExistingCapitalMandatory;
            decimal existingCapitalSupplementary = lobPlan.ExistingCapitalSupplementary;
            decimal existingCapitalCurrentPlanSupplementaryWithInterests = lobPlan.ExistingCapitalSupplementary;
            DateTime reportingDate = lobPlan.ReportingDate;

            // First desired step. Its conversion rates follow the same override, definition and
            // Supplementary-zero rules as at regular retirement. The projection runs to the first
            // desired date with the employment's final retirement date as the end of employment,
            // mandatory-based incomes and the first-step drawing rate.
            if (retirementDateFirst != null)
            {
                decimal pensionConversionRateMandatory = lobPlan.PensionConversionRateMandatoryAtFirstDesiredRetirementAge ?? definition.ConversionRateMandatory;
                if (isOnlyMandatory)
                    pensionConversionRateMandatory = 0;
                decimal pensionConversionRateSupplementary = lobPlan.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge ?? (definition.ConversionRateSupplementary ?? 0);
                lobPlanResult.PensionConversionRateMandatoryAtFirstDesiredRetirement = pensionConversionRateMandatory;
                lobPlanResult.PensionConversionRateSupplementaryAtFirstDesiredRetirement = pensionConversionRateSupplementary;

                // At retirement (first desired retirement age)
                var retirementBenefitsAtFirstDesiredRetirement = CalculateLobPlanRetirementBenefitsResultBase<LobPlanRetirementBenefitsResultDesired, TaxableCapitalResult>(dateOfAnalysis, lobPlan, gender, dateOfBirth, lobRetirementCapitalTotal, retirementDateFirst.Value, employmentResult.FinalRetirementDate, incomeFromAgeBeforeRetirementMandatory, savingContributionsProjected, insuredSalariesAgeMandatory, pensionConversionRateMandatory, pensionConversionRateSupplementary, interestRateMandatory, interestRateSupplementary, drawingRetirementBenefitsFirstDesiredRate, existingCapitalMandatoryWithInterests, existingCapitalCurrentPlanMandatoryWithInterests, existingCapitalMandatory, existingCapitalCurrentPlanMandatory, existingCapitalCurrentPlanSupplementaryWithInterests, existingCapitalSupplementary, reportingDate);

                lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement = retirementBenefitsAtFirstDesiredRetirement;

                // Recalc for final retirement age
                DateTime dateOfAnalysisFinal = retirementDateFirst.Value;
                // The final step continues from the day before the first desired date, treating
                // the undrawn capital as existing capital registered on that day. Example: 200,000
                // available mandatory capital without interest and a first drawing rate of 0.4
                // leave 200,000 × 0.6 = 120,000 as existingCapitalMandatory for the final step.
                // Only reportingDate changes here; the final projection still receives
                // dateOfAnalysis as its date.
                reportingDate = dateOfAnalysisFinal.AddDays(-1);
                existingCapitalMandatory = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalMandatoryWithoutInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
                existingCapitalCurrentPlanMandatory = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalCurrentPlanMandatoryWithoutInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
                existingCapitalMandatoryWithInterests = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalMandatoryWithInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
                existingCapitalCurrentPlanMandatoryWithInterests = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalCurrentPlanMandatoryWithInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
                // The supplementary capitals carried over come from the first step's current-plan
                // supplementary figures, which the total projection returns, not from its
                // total-minus-mandatory supplementary figures.
                existingCapitalSupplementary = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalCurrentPlanSupplementaryWithoutInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
                existingCapitalCurrentPlanSupplementaryWithInterests = retirementBenefitsAtFirstDesiredRetirement.AvailableRetirementCapitalCurrentPlanSupplementaryWithInterests * (1 - drawingRetirementBenefitsFirstDesiredRate);
            }

            // The final step starts from the carried capitals, or from the plan's own figures when
            // there was no first step, and always draws the whole capital.
            if (retirementDateFinal != null)
            {
                decimal pensionConversionRateMandatory = lobPlan.PensionConversionRateMandatoryAtFinalDesiredRetirementAge ?? definition.ConversionRateMandatory;
                if (isOnlyMandatory)
                    pensionConversionRateMandatory = 0;
                decimal pensionConversionRateSupplementary = lobPlan.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge ?? (definition.ConversionRateSupplementary ?? 0);
                lobPlanResult.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = pensionConversionRateMandatory;
                lobPlanResult.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = pensionConversionRateSupplementary;

                // At retirement (final desired retirement age)
                lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge = CalculateLobPlanRetirementBenefitsResultBase<LobPlanRetirementBenefitsResultDesired, TaxableCapitalResult>(dateOfAnalysis, lobPlan, gender, dateOfBirth, lobRetirementCapitalTotal, retirementDateFinal.Value, employmentResult.FinalRetirementDate, incomeFromAgeBeforeRetirementMandatory, savingContributionsProjected, insuredSalariesAgeMandatory, pensionConversionRateMandatory, pensionConversionRateSupplementary, interestRateMandatory, interestRateSupplementary, drawingRetirementBenefitsFinalDesiredRate, existingCapitalMandatoryWithInterests, existingCapitalCurrentPlanMandatoryWithInterests, existingCapitalMandatory, existingCapitalCurrentPlanMandatory, existingCapitalCurrentPlanSupplementaryWithInterests, existingCapitalSupplementary, reportingDate);
                // When a first step exists, its pension and children's pension figures are added
                // to the final step's, so the final figures show both steps together. Capital
                // figures are not added. Example: an 8,000 pension from the first step plus 12,000
                // from the final projection reports 20,000.
                if (lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement != null)
                {
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithoutInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionMandatoryWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionMandatoryWithoutInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionSupplementaryWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithoutInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithoutInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionSupplementaryWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionSupplementaryWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionTotalWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionSupplementaryWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionSupplementaryWithoutInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionSupplementaryWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementPensionSupplementaryWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionMandatoryWithInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionMandatoryWithInterests;
                    lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithoutInterests += lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement.RetirementChildrenPensionTotalWithoutInterests;
                }
            }

            // Calculate LOB retirement capital for risk
            (decimal mandatory, decimal supplementary, decimal total) lobRetirementCapitalMandatory = LobHelper.CalculateLobRetirementCapital(dateOfAnalysis, gender, dateOfBirth, lobPlan.ReportingDate, retirementDate, retirementDate, incomeFromAgeRisk, incomeFromAgeRisk, lobPlan.ExistingCapitalMandatory, 0, savingContributionsProjected, 0, 0, true);
            // A capital total supplied by the caller overrides the projected mandatory capital for
            // the risk benefits; supplementary plans use zero instead.
            decimal lobRetirementCapitalForRisk = lobRetirementCapitalTotal ?? lobRetirementCapitalMandatory.total;

            if (isOnlyMandatory)
                lobRetirementCapitalForRisk = 0;

            (decimal mandatory, decimal supplementary, decimal total) lobRetirementCapitalForRiskTuple = LobHelper.CalculateLobRetirementCapital(dateOfAnalysis, gender, dateOfBirth, lobPlan.ReportingDate, retirementDate, retirementDate, incomeFromAgeRisk, insuredSalariesRisk, lobPlan.ExistingCapitalMandatory, lobPlan.ExistingCapitalSupplementary, lobPlan.PlanDefinition.SavingContributions, 0, 0, true);
            // The second risk projection uses the risk insured salaries, both existing capitals
            // and the plan's own contributions, with both interest rates at 0, up to the regular
            // retirement date. Its total, or the caller's capital total when given, is the base
            // for capital-based risk benefits. lobRetirementCapitalForRisk is the base for the
            // mandatory shares.
            decimal lobRetirementCapitalForRiskTotal = lobRetirementCapitalTotal ?? lobRetirementCapitalForRiskTuple.total;
            // The default mandatory plan of the analysis date supplies the rate of every mandatory
            // share below, independent of the plan's own definition.
            LobPlanDefinitionItem currentYearMandatoryLobPlan = MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis);

            // Disability
            decimal disabilityPensionAmount = (definition.DisabilityPensionRateIllness ?? 0) * (lobPlan.PlanDefinition.DisabilityPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            // Each risk benefit follows one pattern. The total is the plan's rate times either the
            // risk capital total or the risk insured salary, as the benefit base for that benefit
            // chooses. The mandatory share is the default mandatory plan's rate times the
            // mandatory risk capital, and the supplementary share is the difference, with no
            // floor. Example: a rate of 0.06 on 250,000 capital gives 15,000; a mandatory 0.06 on
            // 180,000 gives 10,800, leaving 4,200 supplementary.
            lobPlanResult.DisabilityPensionIllnessTotal = disabilityPensionAmount;
            lobPlanResult.DisabilityPensionIllnessMandatory = (currentYearMandatoryLobPlan.DisabilityPensionRateIllness ?? 0) * lobRetirementCapitalForRisk;
            lobPlanResult.DisabilityPensionIllnessSupplementary = lobPlanResult.DisabilityPensionIllnessTotal - lobPlanResult.DisabilityPensionIllnessMandatory;

            // Accident rates are read directly from the plan definition rather than from the
            // resolved definition result, so the HasRiskLaw choice in CalculatePlanDefinition
            // affects only the illness rates. The mandatory plan's accident rates are likewise
            // used without a null fallback.
            decimal disabilityPensionAccidentAmount = lobPlan.PlanDefinition.DisabilityPensionRateAccident * (lobPlan.PlanDefinition.DisabilityPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            lobPlanResult.DisabilityPensionAccidentTotal = disabilityPensionAccidentAmount;
            lobPlanResult.DisabilityPensionAccidentMandatory = currentYearMandatoryLobPlan.DisabilityPensionRateAccident * lobRetirementCapitalForRisk;
            lobPlanResult.DisabilityPensionAccidentSupplementary = lobPlanResult.DisabilityPensionAccidentTotal - lobPlanResult.DisabilityPensionAccidentMandatory;

            // Disability children
            decimal disabilityChildrenPensionIllnessAmount = (definition.DisabilityChildrenPensionRateIllness ?? 0) * (lobPlan.PlanDefinition.DisabilityChildrenPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            // Children's disability pensions read their own benefit base setting, so they can be
            // salary-based while the disability pension itself is capital-based.
            lobPlanResult.DisabilityChildrenPensionIllnessTotal = disabilityChildrenPensionIllnessAmount;
            lobPlanResult.DisabilityChildrenPensionIllnessMandatory = (currentYearMandatoryLobPlan.DisabilityChildrenPensionRateIllness ?? 0) * lobRetirementCapitalForRisk;
            lobPlanResult.DisabilityChildrenPensionIllnessSupplementary = lobPlanResult.DisabilityChildrenPensionIllnessTotal - lobPlanResult.DisabilityChildrenPensionIllnessMandatory;

            decimal disabilityChildrenPensionAccidentAmount = lobPlan.PlanDefinition.DisabilityChildrenPensionRateAccident * (lobPlan.PlanDefinition.DisabilityChildrenPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            lobPlanResult.DisabilityChildrenPensionAccidentTotal = disabilityChildrenPensionAccidentAmount;
            lobPlanResult.DisabilityChildrenPensionAccidentMandatory = currentYearMandatoryLobPlan.DisabilityChildrenPensionRateAccident * lobRetirementCapitalForRisk;
            lobPlanResult.DisabilityChildrenPensionAccidentSupplementary = lobPlanResult.DisabilityChildrenPensionAccidentTotal - lobPlanResult.DisabilityChildrenPensionAccidentMandatory;

            // Survivors
            decimal survivorsPensionIllnessAmount = (definition.SurvivorsPensionRateIllness ?? 0) * (lobPlan.PlanDefinition.SurvivorsPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            // Survivors' pensions follow the same total, mandatory and difference pattern with
            // their own benefit base. Because lobRetirementCapitalForRisk is 0 for Supplementary
            // plans, their mandatory shares are 0 and the whole total counts as supplementary.
            lobPlanResult.SurvivorsPensionIllnessTotal = survivorsPensionIllnessAmount;
            lobPlanResult.SurvivorsPensionIllnessMandatory = (currentYearMandatoryLobPlan.SurvivorsPensionRateIllness ?? 0) * lobRetirementCapitalForRisk;
            lobPlanResult.SurvivorsPensionIllnessSupplementary = lobPlanResult.SurvivorsPensionIllnessTotal - lobPlanResult.SurvivorsPensionIllnessMandatory;

            decimal survivorsPensionAccidentAmount = lobPlan.PlanDefinition.SurvivorsPensionRateAccident * (lobPlan.PlanDefinition.SurvivorsPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            lobPlanResult.SurvivorsPensionAccidentTotal = survivorsPensionAccidentAmount;
            lobPlanResult.SurvivorsPensionAccidentMandatory = currentYearMandatoryLobPlan.SurvivorsPensionRateAccident * lobRetirementCapitalForRisk;
            lobPlanResult.SurvivorsPensionAccidentSupplementary = lobPlanResult.SurvivorsPensionAccidentTotal - lobPlanResult.SurvivorsPensionAccidentMandatory;

            // Orphans
            decimal orphansPensionIllnessAmount = (definition.OrphansPensionRateIllness ?? 0) * (lobPlan.PlanDefinition.OrphansPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            // When the plan definition leaves the orphans' illness rate null,
            // CalculatePlanDefinition falls back to the mandatory rate and then to 0. The total
            // here is therefore 0 only when neither source has a rate, or when its base is 0.
            lobPlanResult.OrphansPensionIllnessTotal = orphansPensionIllnessAmount;
            lobPlanResult.OrphansPensionIllnessMandatory = (currentYearMandatoryLobPlan.OrphansPensionRateIllness ?? 0) * lobRetirementCapitalForRisk;
            lobPlanResult.OrphansPensionIllnessSupplementary = lobPlanResult.OrphansPensionIllnessTotal - lobPlanResult.OrphansPensionIllnessMandatory;

            decimal orphansPensionAccidentAmount = lobPlan.PlanDefinition.OrphansPensionRateAccident * (lobPlan.PlanDefinition.OrphansPensionBenefitBase == RiskBenefitBaseType.RetirementCapital ? lobRetirementCapitalForRiskTotal : insuredSalaryRisk);
            lobPlanResult.OrphansPensionAccidentTotal = orphansPensionAccidentAmount;
            lobPlanResult.OrphansPensionAccidentMandatory = currentYearMandatoryLobPlan.OrphansPensionRateAccident * lobRetirementCapitalForRisk;
            lobPlanResult.OrphansPensionAccidentSupplementary = lobPlanResult.OrphansPensionAccidentTotal - lobPlanResult.OrphansPensionAccidentMandatory;

            // Death
            DateTime expirationDate = dateOfAnalysis;

            // Illness
            decimal deathCapitalIllnessAmount = (definition.DeathCapitalRateIllness ?? 0) * insuredSalaryRisk;
            // Death capitals are always based on the risk insured salary, never on a capital, and
            // expire at the analysis date. No tax is computed here, so the net capital equals the
            // gross and Taxes stays null. Example: a rate of 3 on a risk salary of 60,000 gives
            // 180,000.
            lobPlanResult.DeathCapitalIllnessTotal.ExpirationDate = expirationDate;
            lobPlanResult.DeathCapitalIllnessTotal.Capital = deathCapitalIllnessAmount;
            lobPlanResult.DeathCapitalIllnessTotal.NetCapital = deathCapitalIllnessAmount;
            lobPlanResult.DeathCapitalIllnessTotal.Taxes = null;

            // Accident
            decimal deathCapitalAccidentAmount = lobPlan.PlanDefinition.DeathCapitalRateAccident * insuredSalaryRisk;
            // The accident death capital uses the plan definition's accident rate directly, as
            // with the other accident rates. CalculateLobPlanBenefits sets both death rates to 0
            // for its mandatory-only plan, so that path yields no death capital.
            lobPlanResult.DeathCapitalAccidentTotal.ExpirationDate = expirationDate;
            lobPlanResult.DeathCapitalAccidentTotal.Capital = deathCapitalAccidentAmount;
            lobPlanResult.DeathCapitalAccidentTotal.NetCapital = deathCapitalAccidentAmount;
            lobPlanResult.DeathCapitalAccidentTotal.Taxes = null;

            return lobPlanResult;
        }

        /// <summary>
        /// Projects one retirement step into four capital figures: mandatory and total, each
        /// without and with interest. The mandatory projections use only the mandatory-based
        /// insured incomes and the default mandatory contributions; the total projections add the
        /// plan's insured incomes and its own contributions. Supplementary amounts are total minus
        /// mandatory, and drawn amounts are available times the drawing rate. Pensions come from
        /// LobHelper.GetLobPlanRetirementPension, and children's pensions are the yearly children's
        /// multiplier times the pension. The second type parameter selects the capital result type
        /// for the drawn amounts.
        /// </summary>
        private static TLobPlanRestirementBenefits CalculateLobPlanRetirementBenefitsResultBase<TLobPlanRestirementBenefits, TTaxableCapitalResult>(DateTime date, LobPlan lobPlan, GenderType gender, DateTime dateOfBirth, decimal? lobRetirementCapitalTotal, DateTime retirementDateDesired, DateTime finalEmploymentDate, ICollection<IncomeFromAge> incomeFromAgeBeforeRetirementMandatory, Collection<SavingContribution> savingContributionsProjected, ICollection<IncomeFromAge> incomes, decimal pensionConversionRateMandatory, decimal pensionConversionRateSupplementary, decimal interestRateMandatory, decimal interestRateSupplementary, decimal drawingRetirementBenefitsRate, decimal existingCapitalMandatoryWithInterests, decimal existingCapitalCurrentPlanMandatoryWithInterests, decimal existingCapitalMandatory, decimal existingCapitalCurrentPlanMandatory, decimal existingCapitalSupplementaryWithInterests, decimal existingCapitalSupplementary, DateTime reportingDate) where TLobPlanRestirementBenefits : LobPlanRetirementBenefitsResultBase<TTaxableCapitalResult>, new()
                        where TTaxableCapitalResult : CapitalResult, new()
        {
            TLobPlanRestirementBenefits result = new TLobPlanRestirementBenefits();

            // The flag is read from the plan type rather than passed in, so it always matches the
            // caller's flag for the same plan.
            bool isOnlyMandatory = lobPlan.LobPlanType == LobPlanType.Supplementary;

            // Without interests
            (decimal mandatory, decimal supplementary, decimal total) mandatoryWithoutInterests = LobHelper.CalculateLobRetirementCapital(date, gender, dateOfBirth, reportingDate, retirementDateDesired, finalEmploymentDate, incomeFromAgeBeforeRetirementMandatory, incomeFromAgeBeforeRetirementMandatory, existingCapitalMandatory, 0, savingContributionsProjected, 0, 0, true);
            // A caller-supplied capital total replaces both the mandatory and the total
            // projections. The supplementary amount then becomes zero unless the plan is
            // supplementary, where the mandatory amount is forced to zero.
            decimal retirementCapitalMandatoryWithoutInterests = lobRetirementCapitalTotal ?? mandatoryWithoutInterests.total;
            if (isOnlyMandatory)
                retirementCapitalMandatoryWithoutInterests = 0;

            (decimal mandatory, decimal supplementary, decimal total) resultWithoutInterests = LobHelper.CalculateLobRetirementCapital(date, gender, dateOfBirth, reportingDate, retirementDateDesired, finalEmploymentDate, incomeFromAgeBeforeRetirementMandatory, incomes, existingCapitalCurrentPlanMandatory, existingCapitalSupplementary, lobPlan.PlanDefinition.SavingContributions, 0, 0, true);
            // Example: a projected mandatory capital of 150,000 and a total of 220,000 give 70,000
            // supplementary. With a caller total of 200,000 both become 200,000 and the
            // supplementary capital is 0; for a Supplementary plan the mandatory capital is 0 and
            // all 200,000 is supplementary.
            decimal retirementCapitalTotalWithoutInterests = lobRetirementCapitalTotal ?? resultWithoutInterests.total;

            result.AvailableRetirementCapitalMandatoryWithoutInterests = retirementCapitalMandatoryWithoutInterests;
            // Only the drawn part is converted into a pension below. At a rate of 0.4, 150,000
            // available gives 60,000 drawn, and the undrawn 90,000 is what the caller carries into
            // a following step.
            decimal drawedRetirementCapitalMandatoryWithoutInterests = retirementCapitalMandatoryWithoutInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalMandatoryWithoutInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalMandatoryWithoutInterests, retirementDateDesired);

            result.AvailableRetirementCapitalTotalWithoutInterests = retirementCapitalTotalWithoutInterests;
            // The drawn total is kept as a plain number. The mandatory and supplementary drawn
            // amounts are wrapped by CreateCapitalResult, with the desired retirement date as the
            // expiration date.
            result.DrawedRetirementCapitalTotalWithoutInterests = retirementCapitalTotalWithoutInterests * drawingRetirementBenefitsRate;

            decimal supplementaryWithoutInterests = retirementCapitalTotalWithoutInterests - retirementCapitalMandatoryWithoutInterests;
            result.AvailableRetirementCapitalSupplementaryWithoutInterests = supplementaryWithoutInterests;
            decimal drawedRetirementCapitalSupplementaryWithoutInterests = supplementaryWithoutInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalSupplementaryWithoutInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalSupplementaryWithoutInterests, retirementDateDesired);

            // The current-plan figures are the split returned by the total projection itself,
            // unlike the supplementary figure above, which is total minus mandatory. The caller
            // carries these figures into the final step.
            result.AvailableRetirementCapitalCurrentPlanMandatoryWithoutInterests = resultWithoutInterests.mandatory;
            result.AvailableRetirementCapitalCurrentPlanSupplementaryWithoutInterests = resultWithoutInterests.supplementary;

            // With interests
            decimal lobInterestRate = ProvidenceDataProvider.Instance.GetLobInterestRate(date.Year);
            (decimal mandatory, decimal supplementary, decimal total) mandatoryWithInterests = LobHelper.CalculateLobRetirementCapital(date, gender, dateOfBirth, reportingDate, retirementDateDesired, finalEmploymentDate, incomeFromAgeBeforeRetirementMandatory, incomeFromAgeBeforeRetirementMandatory, existingCapitalMandatoryWithInterests, 0, savingContributionsProjected, lobInterestRate, 0, true);
            // The mandatory projection with interest uses the LOB interest rate that the data
            // provider returns for the analysis year. The total projection below uses the plan's
            // resolved mandatory and supplementary rates. Both start from the with-interest
            // existing capitals rather than the plain ones.
            decimal retirementCapitalMandatoryWithInterests = lobRetirementCapitalTotal ?? mandatoryWithInterests.total;
            if (isOnlyMandatory)
                retirementCapitalMandatoryWithInterests = 0;

            (decimal mandatory, decimal supplementary, decimal total) resultWithInterests = LobHelper.CalculateLobRetirementCapital(date, gender, dateOfBirth, reportingDate, retirementDateDesired, finalEmploymentDate, incomeFromAgeBeforeRetirementMandatory, incomes, existingCapitalCurrentPlanMandatoryWithInterests, existingCapitalSupplementaryWithInterests, lobPlan.PlanDefinition.SavingContributions, interestRateMandatory, interestRateSupplementary, true);
            decimal retirementCapitalTotalWithInterests = lobRetirementCapitalTotal ?? resultWithInterests.total;

            result.AvailableRetirementCapitalMandatoryWithInterests = retirementCapitalMandatoryWithInterests;
            decimal drawedRetirementCapitalMandatoryWithInterests = retirementCapitalMandatoryWithInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalMandatoryWithInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalMandatoryWithInterests, retirementDateDesired);

            result.AvailableRetirementCapitalTotalWithInterests = retirementCapitalTotalWithInterests;
            result.DrawedRetirementCapitalTotalWithInterests = retirementCapitalTotalWithInterests * drawingRetirementBenefitsRate;

            decimal supplementaryWithInterests = retirementCapitalTotalWithInterests - retirementCapitalMandatoryWithInterests;
            result.AvailableRetirementCapitalSupplementaryWithInterests = supplementaryWithInterests;
            decimal drawedRetirementCapitalSupplementaryWithInterests = supplementaryWithInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalSupplementaryWithInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalSupplementaryWithInterests, retirementDateDesired);

            result.AvailableRetirementCapitalCurrentPlanMandatoryWithInterests = resultWithInterests.mandatory;
            result.AvailableRetirementCapitalCurrentPlanSupplementaryWithInterests = resultWithInterests.supplementary;

            // Each pension call receives both drawn amounts, without and with interest, and the
            // PensionKind argument chooses which result is wanted. The conversion rate and the
            // analysis year are passed through. The total pension is the sum of the mandatory and
            // supplementary pensions, not a separate projection.
            decimal retirementPensionMandatoryWithoutInterests = LobHelper.GetLobPlanRetirementPension(PensionKind.WithoutInterests, drawedRetirementCapitalMandatoryWithoutInterests, drawedRetirementCapitalMandatoryWithInterests, pensionConversionRateMandatory, date.Year);
            result.RetirementPensionMandatoryWithoutInterests = retirementPensionMandatoryWithoutInterests;
            decimal retirementPensionSupplementaryWithoutInterest = LobHelper.GetLobPlanRetirementPension(PensionKind.WithoutInterests, drawedRetirementCapitalSupplementaryWithoutInterests, drawedRetirementCapitalSupplementaryWithInterests, pensionConversionRateSupplementary, date.Year);
            result.RetirementPensionTotalWithoutInterests = retirementPensionMandatoryWithoutInterests + retirementPensionSupplementaryWithoutInterest;
            result.RetirementPensionSupplementaryWithoutInterests = retirementPensionSupplementaryWithoutInterest;

            decimal retirementPensionMandatoryWithInterests = LobHelper.GetLobPlanRetirementPension(PensionKind.WithInterests, drawedRetirementCapitalMandatoryWithoutInterests, drawedRetirementCapitalMandatoryWithInterests, pensionConversionRateMandatory, date.Year);
            result.RetirementPensionMandatoryWithInterests = retirementPensionMandatoryWithInterests;
            decimal retirementPensionSupplementaryWithInterests = LobHelper.GetLobPlanRetirementPension(PensionKind.WithInterests, drawedRetirementCapitalSupplementaryWithoutInterests, drawedRetirementCapitalSupplementaryWithInterests, pensionConversionRateSupplementary, date.Year);
            result.RetirementPensionTotalWithInterests = retirementPensionMandatoryWithInterests + retirementPensionSupplementaryWithInterests;
            result.RetirementPensionSupplementaryWithInterests = retirementPensionSupplementaryWithInterests;

            // One multiplier for the analysis year applies to every pension figure. Example: a
            // multiplier of 0.2 on a 20,000 pension gives a 4,000 children's pension, and the
            // totals are again the sums of the mandatory and supplementary parts.
            decimal childrenMultiplier = ProvidenceDataProvider.Instance.GetLobChildrenPensionMultiplier(date.Year);

            decimal retirementChildrenPensionMandatoryWithoutInterests = childrenMultiplier * retirementPensionMandatoryWithoutInterests;
            result.RetirementChildrenPensionMandatoryWithoutInterests = retirementChildrenPensionMandatoryWithoutInterests;
            decimal retirementChildrenPensionSupplementaryWithoutInterests = childrenMultiplier * retirementPensionSupplementaryWithoutInterest;
            result.RetirementChildrenPensionSupplementaryWithoutInterests = retirementChildrenPensionSupplementaryWithoutInterests;
            result.RetirementChildrenPensionTotalWithoutInterests = retirementChildrenPensionMandatoryWithoutInterests + retirementChildrenPensionSupplementaryWithoutInterests;

            decimal retirementChildrenPensionMandatoryWithInterests = childrenMultiplier * retirementPensionMandatoryWithInterests;
            result.RetirementChildrenPensionMandatoryWithInterests = retirementChildrenPensionMandatoryWithInterests;
            decimal retirementChildrenPensionSupplementaryWithInterests = childrenMultiplier * retirementPensionSupplementaryWithInterests;
            result.RetirementChildrenPensionSupplementaryWithInterests = retirementChildrenPensionSupplementaryWithInterests;
            result.RetirementChildrenPensionTotalWithInterests = retirementChildrenPensionMandatoryWithInterests + retirementChildrenPensionSupplementaryWithInterests;

            return result;
        }

        /// <summary>
        /// Builds the capital result for a drawn amount that expires on the given date. No tax is
        /// computed. For TaxableCapitalResult the net equals the capital and the taxes are null;
        /// for TaxableCapitalResultAccidentInsurance both the accident and illness nets equal the
        /// capital. The two type checks are independent, so a type matching both gets both sets of
        /// fields. A type matching neither throws NotSupportedException after Capital and
        /// ExpirationDate were set.
        /// </summary>
        private static TTaxableCapitalResult CreateCapitalResult<TTaxableCapitalResult>(decimal capital, DateTime expirationDate) where TTaxableCapitalResult : CapitalResult, new()
        {
            TTaxableCapitalResult result = new TTaxableCapitalResult();
            result.Capital = capital;
            result.ExpirationDate = expirationDate;

            var taxableResult = result as TaxableCapitalResult;
            if (taxableResult != null)
            {
                taxableResult.NetCapital = capital;
                taxableResult.Taxes = null;
            }

            var accidentInsuranceResult = result as TaxableCapitalResultAccidentInsurance;
            if (accidentInsuranceResult != null)
            {
                accidentInsuranceResult.NetCapitalAccident = capital;
                accidentInsuranceResult.NetCapitalIllness = capital;
                accidentInsuranceResult.TaxesAccident = null;
                accidentInsuranceResult.TaxesIllness = null;
            }

            if (accidentInsuranceResult is null)
            {
                if (taxableResult is null)
                {
                    throw new NotSupportedException("Invalid benefit");
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates the plan definition.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="lobPlanDefinition">The LOB plan definition.</param>
        /// <returns>Returns the LOB plan definition calculation result.</returns>
        public static LobPlanDefinitionResult CalculatePlanDefinition(DateTime dateOfAnalysis, LobPlanDefinition lobPlanDefinition)
        {
            // The result keeps the definition's id. Every rate is resolved once here, so the
            // projections read only the result and never combine the plan and the mandatory plan
            // themselves.
            LobPlanDefinitionResult result = new LobPlanDefinitionResult
            {
                Id = lobPlanDefinition.Id
            };

            // The default mandatory plan of the analysis date supplies every fallback below.
            LobPlanDefinitionItem mand = MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis);

            // The deduction for the analysis year applies unless the plan opts out of the law and
            // also gives its own value. Opting out without a value keeps the yearly deduction.
            decimal coordinationDeduction = MandatoryLobPlanDefinitionManager.Instance.GetCoordinationDeduction(dateOfAnalysis.Year);
            if (!lobPlanDefinition.IsCoordinationDeductionLaw && lobPlanDefinition.CoordinationDeduction.HasValue)
            {
                coordinationDeduction = lobPlanDefinition.CoordinationDeduction.Value;
            }

            result.CoordinationDeduction = coordinationDeduction;

            // The age and risk limits are resolved separately: the age limit through the public
            // helper with explicit arguments, the risk limit through the helper that reads the
            // definition.
            decimal? salaryDefinitionAge = CalculateSalaryDefinitionAge(lobPlanDefinition.SalaryDefinitionTypeAge, lobPlanDefinition.SalaryDefinitionAge, mand, dateOfAnalysis.Year);
            result.SalaryDefinitionAge = salaryDefinitionAge;

            decimal? salaryDefinitionRisk = CalculateSalaryDefinitionRisk(lobPlanDefinition, mand, dateOfAnalysis.Year);
            result.SalaryDefinitionRisk = salaryDefinitionRisk;

            // The plan's own contributions are projected for the analysis year and appended to the
            // result's list in the order the projection returns them.
            List<SavingContributionResult> contributions = ProjectSavingContributions(lobPlanDefinition, dateOfAnalysis.Year);
            result.SavingContributionResults.AddRange(contributions);

            // When IsInterestRateLaw is set, the mandatory plan's rates apply even if the plan
            // gives its own. Otherwise the plan's rates apply, each falling back to the mandatory
            // plan's rate. Both results may stay null, which CalculateLobPlanBenefitsByDefinition
            // reads as 0.
            decimal? interestRateMandatory = !lobPlanDefinition.IsInterestRateLaw ? lobPlanDefinition.InterestRateMandatory ?? mand.InterestRateMandatory : mand.InterestRateMandatory;
            result.InterestRateMandatory = interestRateMandatory;

            decimal? interestRateSupplementary = !lobPlanDefinition.IsInterestRateLaw ? lobPlanDefinition.InterestRateSupplementary ?? mand.InterestRateSupplementary : mand.InterestRateSupplementary;
            result.InterestRateSupplementary = interestRateSupplementary;

            // Conversion rates use the same choice under IsConversionRateLaw. The mandatory rate
            // defaults to 0, while the supplementary rate may remain null. Example: law not set,
            // plan mandatory rate null and mandatory plan rate 0.05 give 0.05; with the law set, a
            // plan rate of 0.06 is ignored and 0.05 still applies.
            decimal? conversionRateMandatory = !lobPlanDefinition.IsConversionRateLaw ? lobPlanDefinition.ConversionRateMandatory ?? mand.ConversionRateMandatory : mand.ConversionRateMandatory;
            result.ConversionRateMandatory = conversionRateMandatory ?? 0;
            decimal? conversionRateSupplementary = !lobPlanDefinition.IsConversionRateLaw ? lobPlanDefinition.ConversionRateSupplementary ?? mand.ConversionRateSupplementary : mand.ConversionRateSupplementary;
            result.ConversionRateSupplementary = conversionRateSupplementary;

            // HasRiskLaw chooses between the plan's and the mandatory plan's illness risk rates in
            // the same way, and all five rates end as 0 when both sources are null. Accident rates
            // are not resolved here.
            bool hasRiskLaw = lobPlanDefinition.HasRiskLaw;
            result.DisabilityPensionRateIllness = (!hasRiskLaw ? (lobPlanDefinition.DisabilityPensionRateIllness ?? mand.DisabilityPensionRateIllness) : mand.DisabilityPensionRateIllness) ?? 0;
            result.DisabilityChildrenPensionRateIllness = (!hasRiskLaw ? (lobPlanDefinition.DisabilityChildrenPensionRateIllness ?? mand.DisabilityChildrenPensionRateIllness) : mand.DisabilityChildrenPensionRateIllness) ?? 0;
            result.SurvivorsPensionRateIllness = (!hasRiskLaw ? (lobPlanDefinition.SurvivorsPensionRateIllness ?? mand.SurvivorsPensionRateIllness) : mand.SurvivorsPensionRateIllness) ?? 0;
            result.OrphansPensionRateIllness = (!hasRiskLaw ? (lobPlanDefinition.OrphansPensionRateIllness ?? mand.OrphansPensionRateIllness) : mand.OrphansPensionRateIllness) ?? 0;
            result.DeathCapitalRateIllness = (!hasRiskLaw ? (lobPlanDefinition.DeathCapitalRateIllness ?? mand.DeathCapitalRateIllness) : mand.DeathCapitalRateIllness) ?? 0;
            return result;
        }

        /// <summary>
        /// Calculates the LOB plan benefits from the registered values of the plan.
        /// </summary>
        private LobPlanResult CalculateRegisteredLobPlanBenefits(DateTime dateOfAnalysis, LobPlan lobPlan, EmploymentResult employmentResult, Person person, decimal? lobRetirementCapitalTotal, int disabilityWaitingPeriodInDays)
        {
            // Registered path: benefits are read from the plan's recorded figures. Missing figures
            // become 0 and supplementary shares are total minus mandatory. The employment used
            // throughout is lobPlan.Employment.
            GenderType gender = person.Gender.Value;
            DateTime dateOfBirth = person.DateOfBirth.Value;
            Employment employment = lobPlan.Employment;

            // Insured salaries default to 0 when not registered; existing capital is the sum of
            // the registered mandatory and supplementary amounts.
            LobPlanResult lobPlanResult = new LobPlanResult
            {
                Id = lobPlan.Id,
                InsuredSalaryAge = lobPlan.InsuredSalaryAge ?? 0,
                InsuredSalaryRisk = lobPlan.InsuredSalaryRisk ?? 0,
                ExistingCapitalTotal = lobPlan.ExistingCapitalMandatory + lobPlan.ExistingCapitalSupplementary,
            };

            DateTime retirementDate = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, null);
            int retirementAge = AgeLogic.GetAge(retirementDate, dateOfBirth);

            DateTime? retirementDateFirst = null;
            int? retirementAgeFirst = null;
            // With partial retirements, the first desired age is the plan's own value or else the
            // EmploymentFrom of the first partial retirement in the collection's order, which is
            // not sorted here as it is on the definition path. The age then passes through
            // ClampRetirementAge.
            if (employment.PartialRetirements.Any())
            {
                int retirementAgeLobFirst = lobPlan.RetirementFirstDesiredAge ?? employment.PartialRetirements.First().EmploymentFrom;
                retirementAgeLobFirst = LobCalculations.ClampRetirementAge(dateOfAnalysis, retirementAgeLobFirst);
                retirementDateFirst = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, retirementAgeLobFirst);
                retirementAgeFirst = retirementAgeLobFirst;
            }

            DateTime? retirementDateFinal = null;
            int? retirementAgeFinal = null;
            // The final step follows the same rule as on the definition path: it exists when there
            // is a first step or when the regular age differs from the employment's final
            // retirement age.
            if (retirementAgeFirst.HasValue || (retirementAge != employmentResult.FinalRetirementAge))
            {
                int retirementAgeLobFinal = lobPlan.RetirementFinalDesiredAge ?? employmentResult.FinalRetirementAge;
                retirementAgeLobFinal = LobCalculations.ClampRetirementAge(dateOfAnalysis, retirementAgeLobFinal);
                retirementDateFinal = RetirementDateLogic.GetLobRetirementDate(gender, dateOfBirth, dateOfAnalysis.Year, retirementAgeLobFinal);
                retirementAgeFinal = retirementAgeLobFinal;
            }

            // Registered plans record no conversion rates, so all six are reported as null.
            lobPlanResult.PensionConversionRateMandatoryAtRegularRetirement = null;
            lobPlanResult.PensionConversionRateSupplementaryAtRegularRetirement = null;
            lobPlanResult.PensionConversionRateMandatoryAtFirstDesiredRetirement = null;
            lobPlanResult.PensionConversionRateSupplementaryAtFirstDesiredRetirement = null;
            lobPlanResult.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = null;
            lobPlanResult.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = null;
            lobPlanResult.HasPremiumWaiver = lobPlan.HasPremiumWaiver ?? true; // we want to have true as the default value

            lobPlanResult.RetirementAgeRegular = retirementAge;
            lobPlanResult.RetirementFirstDesiredAge = retirementAgeFirst;
            lobPlanResult.RetirementFinalDesiredAge = retirementAgeFinal;

            decimal drawingRetirementBenefitsFirstDesiredRate = lobPlan.DrawingRetirementBenefitsFirstDesiredRate ?? ProvisionAnalysisCalculator.GetMaxFirstLobRetirementDrawingRate(employment);
            const decimal drawingRetirementBenefitsRegularDesiredRate = 1;
            lobPlanResult.DrawingRetirementBenefitsRegularDesiredRate = drawingRetirementBenefitsRegularDesiredRate;
            // A drawing rate is set only for a step that exists, so a missing step leaves its rate
            // unset on the result. The first-step rate is still computed beforehand.
            if (retirementDateFirst != null)
                lobPlanResult.DrawingRetirementBenefitsFirstDesiredRate = drawingRetirementBenefitsFirstDesiredRate;
            const decimal drawingRetirementBenefitsFinalDesiredRate = 1;
            if (retirementDateFinal != null)
                lobPlanResult.DrawingRetirementBenefitsFinalDesiredRate = drawingRetirementBenefitsFinalDesiredRate;

            // The waiting period comes from the plan or from the data provider's value for the
            // analysis year. This path passes disabilityWaitingPeriodInDays on only to the
            // mandatory-only calculation.
            lobPlanResult.DisabilityPensionWaitingPeriodInDays = lobPlan.DisabilityPensionWaitingPeriodInDays ?? ProvidenceDataProvider.Instance.GetLobDisablityPensionWaitingPeriodInDays(dateOfAnalysis.Year);
            // Regular benefits are always copied. lobPlan.RetirementBenefitsAtRegularRetirement
            // must be set, because GetLobRetirementBenefitsResult reads its members directly.
            lobPlanResult.RetirementBenefitsAtRegularRetirement = GetLobRetirementBenefitsResult<LobPlanRetirementBenefitsResultRegular, TaxableCapitalResultAccidentInsurance>(lobPlan.RetirementBenefitsAtRegularRetirement, retirementDate, drawingRetirementBenefitsRegularDesiredRate);
            LobPlanRetirementBenefits retirementBenefitsAtFirstRetirement = lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge;
            // The registered benefits for each desired step must exist exactly when that step
            // exists. A step without benefits, or benefits without a step, throws
            // InvalidOperationException. Both checks run before anything for that step is copied.
            if (retirementDateFirst != null && retirementBenefitsAtFirstRetirement is null)
                throw new InvalidOperationException("Retirement benefits must be specified for a first desired retirement age");
            if (retirementBenefitsAtFirstRetirement != null && retirementDateFirst is null)
                throw new InvalidOperationException("Retirement benefits for first desired retirement date cannot be specified in case there is no first retirement retirement age");
            if (retirementBenefitsAtFirstRetirement != null)
                lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement = GetLobRetirementBenefitsResult<LobPlanRetirementBenefitsResultDesired, TaxableCapitalResult>(retirementBenefitsAtFirstRetirement, retirementDateFirst.Value, drawingRetirementBenefitsFirstDesiredRate);
            LobPlanRetirementBenefits retirementBenefitsAtFinalRetirement = lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge;
            if (retirementDateFinal != null && retirementBenefitsAtFinalRetirement is null)
                throw new InvalidOperationException("Retirement benefits must be specified for a final desired retirement age");
            if (retirementBenefitsAtFinalRetirement != null && retirementDateFinal is null)
                throw new InvalidOperationException("Retirement benefits for final desired retirement date cannot be specified in case there is no final retirement retirement age");
            if (retirementDateFinal != null)
                lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge = GetLobRetirementBenefitsResult<LobPlanRetirementBenefitsResultDesired, TaxableCapitalResult>(retirementBenefitsAtFinalRetirement, retirementDateFinal.Value, drawingRetirementBenefitsFinalDesiredRate);

            // Disability
            lobPlanResult.DisabilityPensionIllnessTotal = lobPlan.DisabilityPensionIllnessTotal ?? 0;
            // Illness disability values without a registered figure become 0, so a missing
            // mandatory share makes the whole registered total supplementary.
            lobPlanResult.DisabilityPensionIllnessMandatory = lobPlan.DisabilityPensionIllnessMandatory ?? 0;
            lobPlanResult.DisabilityPensionIllnessSupplementary = (lobPlan.DisabilityPensionIllnessTotal ?? 0) - (lobPlan.DisabilityPensionIllnessMandatory ?? 0);

            // Disability - Accident
            LobPlanResult calculationResult = null;
            // When the mandatory accident pension is not registered, it is taken from a full
            // projection of a mandatory-only plan. calculationResult caches that projection, so
            // the children's accident pension below reuses it and at most one projection runs.
            decimal disabilityPensionAccidentMandatory;
            if (lobPlan.DisabilityPensionAccidentMandatory == null)
            {
                calculationResult = this.CalculateLobPlanBenefits(lobPlan, dateOfAnalysis, employmentResult, person, lobRetirementCapitalTotal, disabilityWaitingPeriodInDays);
                disabilityPensionAccidentMandatory = calculationResult.DisabilityPensionAccidentMandatory;
            }
            else
            {
                disabilityPensionAccidentMandatory = lobPlan.DisabilityPensionAccidentMandatory.Value;
            }

            // Without a registered total, the total equals the mandatory share, so the
            // supplementary share is 0. Example: a registered total of 18,000 and a computed
            // mandatory share of 12,000 give 6,000 supplementary.
            decimal disabilityPensionAccidentTotal = lobPlan.DisabilityPensionAccidentTotal ?? disabilityPensionAccidentMandatory;
            lobPlanResult.DisabilityPensionAccidentTotal = disabilityPensionAccidentTotal;
            lobPlanResult.DisabilityPensionAccidentMandatory = disabilityPensionAccidentMandatory;
            lobPlanResult.DisabilityPensionAccidentSupplementary = disabilityPensionAccidentTotal - disabilityPensionAccidentMandatory;

            // Children's pension - Illness
            lobPlanResult.DisabilityChildrenPensionIllnessTotal = lobPlan.DisabilityChildrenPensionIllnessTotal ?? 0;
            // Children's illness values follow the illness rule: missing figures are 0 and there
            // is no computed fallback.
            lobPlanResult.DisabilityChildrenPensionIllnessMandatory = lobPlan.DisabilityChildrenPensionIllnessMandatory ?? 0;
            lobPlanResult.DisabilityChildrenPensionIllnessSupplementary = (lobPlan.DisabilityChildrenPensionIllnessTotal ?? 0) - (lobPlan.DisabilityChildrenPensionIllnessMandatory ?? 0);

            decimal disabilityChildrenPensionAccidentMandatory;
            if (lobPlan.DisabilityChildrenPensionAccidentMandatory == null)
            {
                // The projection runs here only if the disability accident branch above did not
                // already run it.
                if (calculationResult is null)
                    calculationResult = this.CalculateLobPlanBenefits(lobPlan, dateOfAnalysis, employmentResult, person, lobRetirementCapitalTotal, disabilityWaitingPeriodInDays);
                disabilityChildrenPensionAccidentMandatory = calculationResult.DisabilityChildrenPensionAccidentMandatory;
            }
            else
            {
                disabilityChildrenPensionAccidentMandatory = lobPlan.DisabilityChildrenPensionAccidentMandatory.Value;
            }

            decimal disabilityChildrenPensionAccidentTotal = lobPlan.DisabilityChildrenPensionAccidentTotal ?? disabilityChildrenPensionAccidentMandatory;
            lobPlanResult.DisabilityChildrenPensionAccidentTotal = disabilityChildrenPensionAccidentTotal;
            lobPlanResult.DisabilityChildrenPensionAccidentMandatory = disabilityChildrenPensionAccidentMandatory;
            lobPlanResult.DisabilityChildrenPensionAccidentSupplementary = disabilityChildrenPensionAccidentTotal - disabilityChildrenPensionAccidentMandatory;

            // Survivors - Illness
            lobPlanResult.SurvivorsPensionIllnessTotal = lobPlan.SurvivorsPensionIllnessTotal ?? 0;
            lobPlanResult.SurvivorsPensionIllnessMandatory = lobPlan.SurvivorsPensionIllnessMandatory ?? 0;
            lobPlanResult.SurvivorsPensionIllnessSupplementary = (lobPlan.SurvivorsPensionIllnessTotal ?? 0) - (lobPlan.SurvivorsPensionIllnessMandatory ?? 0);

            // Survivors - Accident
            decimal survivorsPensionAccidentTotal = lobPlan.SurvivorsPensionAccidentTotal ?? 0;
            // Survivors' and orphans' accident values have no computed fallback. A missing
            // mandatory share is 0, and the whole registered total then counts as supplementary.
            lobPlanResult.SurvivorsPensionAccidentTotal = survivorsPensionAccidentTotal;
            lobPlanResult.SurvivorsPensionAccidentMandatory = lobPlan.SurvivorsPensionAccidentMandatory ?? 0;
            lobPlanResult.SurvivorsPensionAccidentSupplementary = survivorsPensionAccidentTotal - lobPlanResult.SurvivorsPensionAccidentMandatory;

            // Orphans - Illness
            lobPlanResult.OrphansPensionIllnessTotal = lobPlan.OrphansPensionIllnessTotal ?? 0;
            lobPlanResult.OrphansPensionIllnessMandatory = lobPlan.OrphansPensionIllnessMandatory ?? 0;
            lobPlanResult.OrphansPensionIllnessSupplementary = (lobPlan.OrphansPensionIllnessTotal ?? 0) - (lobPlan.OrphansPensionIllnessMandatory ?? 0);

            // Orphans - Accident
            decimal orphansPensionAccidentTotal = lobPlan.OrphansPensionAccidentTotal ?? 0;

            lobPlanResult.OrphansPensionAccidentTotal = orphansPensionAccidentTotal;
            lobPlanResult.OrphansPensionAccidentMandatory = lobPlan.OrphansPensionAccidentMandatory ?? 0;
            lobPlanResult.OrphansPensionAccidentSupplementary = orphansPensionAccidentTotal - lobPlanResult.OrphansPensionAccidentMandatory;

            // Death
            DateTime expirationDate = dateOfAnalysis;

            // Illness
            decimal deathCapitalIllnessTotal = lobPlan.DeathCapitalIllnessTotal ?? 0;
            // The death capitals copy the registered totals. As on the definition path, they
            // expire at the analysis date, with the net equal to the gross and no taxes.
            lobPlanResult.DeathCapitalIllnessTotal.ExpirationDate = expirationDate;
            lobPlanResult.DeathCapitalIllnessTotal.Capital = deathCapitalIllnessTotal;
            lobPlanResult.DeathCapitalIllnessTotal.NetCapital = deathCapitalIllnessTotal;
            lobPlanResult.DeathCapitalIllnessTotal.Taxes = null;
            // Accident
            decimal deathCapitalAccidentTotal = lobPlan.DeathCapitalAccidentTotal ?? 0;
            lobPlanResult.DeathCapitalAccidentTotal.ExpirationDate = expirationDate;
            lobPlanResult.DeathCapitalAccidentTotal.Capital = deathCapitalAccidentTotal;
            lobPlanResult.DeathCapitalAccidentTotal.NetCapital = deathCapitalAccidentTotal;
            lobPlanResult.DeathCapitalAccidentTotal.Taxes = null;

            return lobPlanResult;
        }

        /// <summary>
        /// Calculates the LOB plan benefits according to the mandatory LOB plan definition.
        /// </summary>
        private LobPlanResult CalculateLobPlanBenefits(LobPlan lobPlan, DateTime dateOfAnalysis, EmploymentResult employmentResult, Person person, decimal? lobRetirementCapitalTotal, int disabilityWaitingPeriodInDays)
        {
            // Builds a plan from the default mandatory plan of the analysis date and projects it
            // by definition. The registered path uses it only to obtain the mandatory accident
            // shares it lacks.
            LobPlanDefinitionItem mandatoryLobPlan = MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(dateOfAnalysis);
            LobPlanDefinition modified = LobPlanDefinitionMapper.Map(mandatoryLobPlan, () => new LobPlanDefinition(), () => new SavingContribution());

            // The mapped definition gets a premium waiver and death capital rates of 0. Its other
            // settings, such as the risk laws and benefit bases, are whatever
            // LobPlanDefinitionMapper.Map produces.
            modified.HasPremiumWaiver = true;
            modified.DeathCapitalRateIllness = 0M;
            modified.DeathCapitalRateAccident = 0;
            // Only the definition, the rounded mandatory capital, the reporting date and the
            // Mandatory type are set, and the Mandatory type keeps the Supplementary flag false
            // downstream. Math.Round on a decimal rounds to the nearest whole number with ties to
            // even: 1,234.5 becomes 1,234 and 1,235.5 becomes 1,236. The original plan's
            // supplementary capital, desired ages, drawing rate, conversion overrides and
            // registered values are not copied.
            LobPlan fake = new LobPlan
            {
                PlanDefinition = modified,
                ExistingCapitalMandatory = Math.Round(lobPlan.ExistingCapitalMandatory),
                ReportingDate = lobPlan.ReportingDate,
                LobPlanType = LobPlanType.Mandatory,
            };
            // The projection uses the registered plan's employment and the caller's capital total
            // and waiting period.
            return this.CalculateLobPlanBenefitsByDefinition(dateOfAnalysis, fake, lobPlan.Employment, employmentResult, person, lobRetirementCapitalTotal, disabilityWaitingPeriodInDays);
        }

        /// <summary>
        /// Gets the LOB retirement benefits result.
        /// </summary>
        private static TLobPlanRetirementBenefits GetLobRetirementBenefitsResult<TLobPlanRetirementBenefits, TTaxableCapitalResult>(LobPlanRetirementBenefits lobPlanRetirementBenefits, DateTime date, decimal drawingRetirementBenefitsRate) where TLobPlanRetirementBenefits : LobPlanRetirementBenefitsResultBase<TTaxableCapitalResult>, new()
            where TTaxableCapitalResult : CapitalResult, new()
        {
            // Available retirement capital
            TLobPlanRetirementBenefits result = new TLobPlanRetirementBenefits();
            // Copies registered figures: missing ones are 0, supplementary amounts are total minus
            // mandatory, and drawn amounts are available times the drawing rate. Example:
            // mandatory 120,000, total 200,000 and rate 0.5 give 80,000 supplementary, 60,000
            // drawn mandatory and 40,000 drawn supplementary. The drawn mandatory and
            // supplementary amounts are wrapped by CreateCapitalResult; the drawn totals stay
            // plain numbers.
            decimal availableRetirementCapitalMandatoryWithoutInterests = lobPlanRetirementBenefits.RetirementCapitalMandatoryWithoutInterests ?? 0;
            result.AvailableRetirementCapitalMandatoryWithoutInterests = availableRetirementCapitalMandatoryWithoutInterests;
            decimal drawedRetirementCapitalMandatoryWithoutInterests = availableRetirementCapitalMandatoryWithoutInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalMandatoryWithoutInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalMandatoryWithoutInterests, date);

            decimal availableRetirementCapitalTotalWithoutInterests = lobPlanRetirementBenefits.RetirementCapitalTotalWithoutInterests ?? 0;
            result.AvailableRetirementCapitalTotalWithoutInterests = availableRetirementCapitalTotalWithoutInterests;
            decimal drawedRetirementCapitalTotalWithoutInterests = availableRetirementCapitalTotalWithoutInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalTotalWithoutInterests = drawedRetirementCapitalTotalWithoutInterests;

            decimal availableRetirementCapitalSupplementaryWithoutInterests = (lobPlanRetirementBenefits.RetirementCapitalTotalWithoutInterests ?? 0) - (lobPlanRetirementBenefits.RetirementCapitalMandatoryWithoutInterests ?? 0);
            result.AvailableRetirementCapitalSupplementaryWithoutInterests = availableRetirementCapitalSupplementaryWithoutInterests;
            decimal drawedRetirementCapitalSupplementaryWithoutInterests = availableRetirementCapitalSupplementaryWithoutInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalSupplementaryWithoutInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalSupplementaryWithoutInterests, date);

            decimal availableRetirementCapitalMandatoryWithInterests = lobPlanRetirementBenefits.RetirementCapitalMandatoryWithInterests ?? 0;
            result.AvailableRetirementCapitalMandatoryWithInterests = availableRetirementCapitalMandatoryWithInterests;
            decimal drawedRetirementCapitalMandatoryWithInterests = availableRetirementCapitalMandatoryWithInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalMandatoryWithInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalMandatoryWithInterests, date);

            decimal availableRetirementCapitalTotalWithInterests = lobPlanRetirementBenefits.RetirementCapitalTotalWithInterests ?? 0;
            result.AvailableRetirementCapitalTotalWithInterests = availableRetirementCapitalTotalWithInterests;
            decimal drawedRetirementCapitalTotalWithInterests = availableRetirementCapitalTotalWithInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalTotalWithInterests = drawedRetirementCapitalTotalWithInterests;

            decimal availableRetirementCapitalSupplementaryWithInterests = (lobPlanRetirementBenefits.RetirementCapitalTotalWithInterests ?? 0) - (lobPlanRetirementBenefits.RetirementCapitalMandatoryWithInterests ?? 0);
            result.AvailableRetirementCapitalSupplementaryWithInterests = availableRetirementCapitalSupplementaryWithInterests;
            decimal drawedRetirementCapitalSupplementaryWithInterests = availableRetirementCapitalSupplementaryWithInterests * drawingRetirementBenefitsRate;
            result.DrawedRetirementCapitalSupplementaryWithInterests = CreateCapitalResult<TTaxableCapitalResult>(drawedRetirementCapitalSupplementaryWithInterests, date);

            // Pensions are copied as registered and are not scaled by the drawing rate.
            // Supplementary pensions, like the capitals, are total minus mandatory, so a
            // registered total below the mandatory value gives a negative supplementary figure.
            result.RetirementPensionMandatoryWithoutInterests = lobPlanRetirementBenefits.RetirementPensionMandatoryWithoutInterests ?? 0;
            result.RetirementPensionTotalWithoutInterests = lobPlanRetirementBenefits.RetirementPensionTotalWithoutInterests ?? 0;
            result.RetirementPensionSupplementaryWithoutInterests = (lobPlanRetirementBenefits.RetirementPensionTotalWithoutInterests ?? 0) - (lobPlanRetirementBenefits.RetirementPensionMandatoryWithoutInterests ?? 0);

            result.RetirementPensionMandatoryWithInterests = lobPlanRetirementBenefits.RetirementPensionMandatoryWithInterests ?? 0;
            result.RetirementPensionTotalWithInterests = lobPlanRetirementBenefits.RetirementPensionTotalWithInterests ?? 0;
            result.RetirementPensionSupplementaryWithInterests = (lobPlanRetirementBenefits.RetirementPensionTotalWithInterests ?? 0) - (lobPlanRetirementBenefits.RetirementPensionMandatoryWithInterests ?? 0);

            result.RetirementChildrenPensionMandatoryWithoutInterests = lobPlanRetirementBenefits.RetirementChildrenPensionMandatoryWithoutInterests ?? 0;
            result.RetirementChildrenPensionTotalWithoutInterests = lobPlanRetirementBenefits.RetirementChildrenPensionTotalWithoutInterests ?? 0;
            result.RetirementChildrenPensionSupplementaryWithoutInterests = (lobPlanRetirementBenefits.RetirementChildrenPensionTotalWithoutInterests ?? 0) - (lobPlanRetirementBenefits.RetirementChildrenPensionMandatoryWithoutInterests ?? 0);

            result.RetirementChildrenPensionMandatoryWithInterests = lobPlanRetirementBenefits.RetirementChildrenPensionMandatoryWithInterests ?? 0;
            result.RetirementChildrenPensionTotalWithInterests = lobPlanRetirementBenefits.RetirementChildrenPensionTotalWithInterests ?? 0;
            result.RetirementChildrenPensionSupplementaryWithInterests = (lobPlanRetirementBenefits.RetirementChildrenPensionTotalWithInterests ?? 0) - (lobPlanRetirementBenefits.RetirementChildrenPensionMandatoryWithInterests ?? 0);
            return result;
        }

        /// <summary>
        /// Gets the lob purchase benefits <see cref="LobPurchaseResult"/> from purchases.
        /// </summary>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="lobPurchaseEntry">The lob purchase entry.</param>
        /// <returns>
        /// LobPurchaseResult
        /// </returns>
        private static LobPurchaseResult GetLobPurchaseResult(DateTime dateOfBirth, LobPurchaseEntry lobPurchaseEntry)
        {
            LobPurchaseResult result = new LobPurchaseResult
            {
                Id = lobPurchaseEntry.Id
            };

            // Ages are differences between calendar years, independent of the birthday, and a
            // missing year leaves its age unset. Example: a birth year B and FromYear B+35 give
            // FromAge 35.
            if (lobPurchaseEntry.FromYear.HasValue)
            {
                result.FromAge = lobPurchaseEntry.FromYear.Value - dateOfBirth.Year;
            }

            if (lobPurchaseEntry.ToYear.HasValue)
            {
                result.ToAge = lobPurchaseEntry.ToYear.Value - dateOfBirth.Year;
            }

            return result;
        }

        /// <summary>
        /// Projects the saving contributions.
        /// </summary>
        private static List<SavingContributionResult> ProjectSavingContributions(LobPlanDefinition lobPlanDefinition, int projectionYear)
        {
            List<SavingContributionResult> results = new List<SavingContributionResult>();

            SavingContribution last = null;
            // Contributions are visited in descending order of SavingContributionComparer for the
            // projection year. Each result after the first takes the end of its range from the
            // contribution visited just before it: ToAge is that contribution's From minus 1, or
            // null when From is null, and IsLastBeforeRegularRetirement copies its
            // IsSpecialRateAfterRegularRetirement. The first visited result gets neither. Example:
            // a previous From of 45 gives ToAge 44. An empty collection gives an empty list.
            foreach (SavingContribution contribution in lobPlanDefinition.SavingContributions.OrderByDescending(x => x, new SavingContributionComparer(projectionYear)))
            {
                SavingContributionResult result = new SavingContributionResult
                {
                    Id = contribution.Id
                };

                if (last != null)
                {
                    result.ToAge = last.From is int intValue ? intValue - 1 : (int?)null;
                    result.IsLastBeforeRegularRetirement = last.IsSpecialRateAfterRegularRetirement;
                }

                last = contribution;
                results.Add(result);
            }

            return results;
        }

        /// <summary>
        /// Calculates the salary definition risk.
        /// </summary>
        private static decimal? CalculateSalaryDefinitionRisk(LobPlanDefinition lobPlanDefinition, LobPlanDefinitionItem mandatoryLobPlanDefinition, int yearOfAnalysis)
        {
            // Starts from the mandatory plan's risk limit. The two unlimited salary types clear it
            // to null. The accident insurance type replaces it with the data provider's maximum
            // insured accident salary for the year. IndividualSalaryLimit uses the plan's own
            // value when given and otherwise keeps the mandatory limit, and all other types keep
            // the mandatory limit.
            decimal? salaryDefinitionRisk = mandatoryLobPlanDefinition.SalaryDefinitionRisk;
            switch (lobPlanDefinition.SalaryDefinitionTypeRisk)
            {
                case SalaryDefinitionType.WithoutSalaryLimitWithCoordinationDeduction:
                case SalaryDefinitionType.WithoutSalaryLimitWithoutCoordinationDeduction:
                    salaryDefinitionRisk = null;
                    break;
            }

            if (lobPlanDefinition.SalaryDefinitionTypeRisk == SalaryDefinitionType.SalaryLimitAccidentInsuranceWithCoordinationDeduction)
            {
                salaryDefinitionRisk = ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(yearOfAnalysis);
            }

            if (lobPlanDefinition.SalaryDefinitionTypeRisk == SalaryDefinitionType.IndividualSalaryLimit)
            {
                if (lobPlanDefinition.SalaryDefinitionRisk.HasValue)
                {
                    salaryDefinitionRisk = lobPlanDefinition.SalaryDefinitionRisk.Value;
                }
            }

            return salaryDefinitionRisk;
        }

        /// <summary>
        /// Calculates the salary definition age.
        /// </summary>
        public static decimal? CalculateSalaryDefinitionAge(SalaryDefinitionType salaryDefinitionType, decimal? salaryDefinitionAgeValue, LobPlanDefinitionItem mandatoryLobPlanDefinition, int yearOfAnalysis)
        {
            // Same rule as the risk variant, but the type and the individual value are passed in,
            // so an age limit can be resolved without a definition object.
            decimal? salaryDefinitionAge = mandatoryLobPlanDefinition.SalaryDefinitionAge;

            switch (salaryDefinitionType)
            {
                case SalaryDefinitionType.WithoutSalaryLimitWithCoordinationDeduction:
                case SalaryDefinitionType.WithoutSalaryLimitWithoutCoordinationDeduction:
                    salaryDefinitionAge = null;
                    break;
            }

            if (salaryDefinitionType == SalaryDefinitionType.SalaryLimitAccidentInsuranceWithCoordinationDeduction)
            {
                salaryDefinitionAge = ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(yearOfAnalysis);
            }

            if (salaryDefinitionType == SalaryDefinitionType.IndividualSalaryLimit)
            {
                if (salaryDefinitionAgeValue.HasValue)
                {
                    salaryDefinitionAge = salaryDefinitionAgeValue.Value;
                }
            }

            return salaryDefinitionAge;
        }

        /// <summary>
        /// Clamps one income the mandatory LOB way. Below the minimum salary for the date the
        /// result is 0. Otherwise the income is capped at maximumSalary and the coordination
        /// deduction is subtracted. A result below the minimum insured salary is raised to that
        /// minimum, provided the income reached the minimum salary.
        /// </summary>
        internal static decimal ClampInsuredSalary(DateTime date, decimal income, decimal maximumSalary, decimal coordinationDeduction)
        {
            decimal insuredSalary;
            if (income < LobHelper.GetMinSalary(date))
            {
                insuredSalary = decimal.Zero;
            }
            else
            {
                insuredSalary = Math.Min(income, maximumSalary) - coordinationDeduction;
            }

            // Example with minimum salary 20,000, maximum 80,000, deduction 25,000 and minimum
            // insured salary 3,000: income 100,000 gives 80,000 − 25,000 = 55,000; income 26,000
            // gives 1,000, raised to 3,000; income 15,000 stays 0.
            if (insuredSalary < LobHelper.GetInsuranceSalaryMin(date) && income >= LobHelper.GetMinSalary(date))
            {
                insuredSalary = LobHelper.GetInsuranceSalaryMin(date);
            }

            return insuredSalary;
        }

        /// <summary>
        /// Gets the insured salary according to the mandatory LOB.
        /// </summary>
        /// <param name="grossIncome">The gross income.</param>
        /// <param name="date">The date.</param>
        /// <returns>Returns the insured salary according to the mandatory LOB.</returns>
        public static decimal GetInsuredSalaryAccordingToMandatoryLob(decimal grossIncome, DateTime date)
        {
            // Uses LobHelper's coordination deduction and maximum salary for the date rather than
            // the plan-resolved values, so the result is the insured salary under the mandatory
            // rules alone.
            decimal deductions = LobHelper.GetCoordinationDeduction(date);
            return ClampInsuredSalary(date, grossIncome, LobHelper.GetMaxSalary(date), deductions);
        }

        /// <summary>
        /// Calculates the insured salaries of the incomes.
        /// </summary>
        private static List<IncomeFromAge> CalculateInsuredSalaries(DateTime date, ICollection<IncomeFromAge> incomes, SalaryDefinitionType salaryDefinitionType, decimal? salaryDefinition, decimal coordinationDeduction)
        {
            // Keeps each entry's FromAge and replaces its income by the insured salary. The output
            // has one entry per input in the same order, and an empty input gives an empty list.
            List<IncomeFromAge> result = new List<IncomeFromAge>();
            foreach (IncomeFromAge income in incomes)
            {
                decimal insuredSalary = CalculateInsuredSalary(date, salaryDefinitionType, salaryDefinition, coordinationDeduction, income.Income);
                result.Add(new IncomeFromAge(income.FromAge, insuredSalary));
            }

            return result;
        }

        /// <summary>
        /// Turns one gross income into an insured salary for the given salary definition type. In
        /// the capped cases a null salaryDefinition counts as a limit of 0 through
        /// GetValueOrDefault. The Math.Max at the end floors every case at 0.
        /// </summary>
        public static decimal CalculateInsuredSalary(DateTime date, SalaryDefinitionType salaryDefinitionType, decimal? salaryDefinition, decimal coordinationDeduction, decimal income)
        {
            decimal insuredSalary;
            switch (salaryDefinitionType)
            {
                // The mandatory LOB clamp, applied with the resolved limit and deduction instead
                // of the yearly mandatory ones.
                case SalaryDefinitionType.AccordingToLob:
                    insuredSalary = ClampInsuredSalary(date, income, salaryDefinition.GetValueOrDefault(), coordinationDeduction);
                    break;
                case SalaryDefinitionType.WithoutCoordinationDeduction:
                    insuredSalary = Math.Min(income, salaryDefinition.GetValueOrDefault());
                    break;
                // Uncapped, but still reduced by the deduction. Example: income 20,000 with a
                // deduction of 25,000 gives −5,000, which the final floor turns into 0.
                case SalaryDefinitionType.WithoutSalaryLimitWithCoordinationDeduction:
                    insuredSalary = income - coordinationDeduction;
                    break;
                case SalaryDefinitionType.WithoutSalaryLimitWithoutCoordinationDeduction:
                    insuredSalary = income;
                    break;
                // Both types cap the income at the resolved limit before subtracting the
                // deduction. They differ only in where CalculatePlanDefinition takes that limit
                // from.
                case SalaryDefinitionType.SalaryLimitAccidentInsuranceWithCoordinationDeduction:
                case SalaryDefinitionType.IndividualSalaryLimit:
                    insuredSalary = Math.Min(income, salaryDefinition.GetValueOrDefault()) - coordinationDeduction;
                    break;
                // An unknown type is logged with its value and then rejected with
                // InvalidProvisionAnalysisCalculationException, carrying the resource text.
                default:
                    LOGGER.ErrorFormat("Cannot calculate lob plan insured salary, salary definition type '{0}' is invalid", new object[]
                    {
                        salaryDefinitionType
                    });
                    throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextLobPlanSalaryTypeInvalid);
            }

            // A deduction larger than the capped income never yields a negative insured salary.
            insuredSalary = Math.Max(0M, insuredSalary);
            return insuredSalary;
        }
    }
}
