/*
 * Computes a maintenance-payment case for two adults and their children. Calculate checks the
 * input, stores both adults' taxes before payments and the results of the entered phases, then
 * calls IterateTaxes to get after-payment taxes per year and the family phase results.
 * IterateTaxes goes through each tax year the phases cover, and for open-ended phases it keeps
 * adding years until a new year's first phase matches the last stored phase. Each year's phases
 * are consolidated and then solved by repeated passes, because the phase calculation needs monthly
 * taxes while the yearly tax depends on the incomes that calculation produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.MaintenancePayments.V2;
using VelbeVik.Models.MaintenancePayments.V2.Dto;
using VelbeVik.Models.MaintenancePayments.V2.Parameter;

namespace VelbeVik.Calculations.MaintenancePayments.Calculations
{
    /// <summary>
    /// Its only field is the injected income calculator; everything else a call needs is created in
    /// locals or fetched from other calculators' Instance singletons.
    /// </summary>
    public class MaintenancePaymentsCaseCalculation : ICalculator<MaintenancePaymentsCaseParameter, MaintenancePaymentsCaseResult>
    {
        /// <summary>
        /// Returns an adult's yearly TaxTotal from income, children and payment figures. It is
        /// called twice in every pass of the tax loop, once for each adult.
        /// </summary>
        private readonly ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> _incomeCalculator;
        /// <summary>
        /// Two tax values count as equal when they differ by strictly less than this. For example,
        /// 100.00005 against 100 passes, but a difference of exactly 0.0001 does not.
        /// </summary>
        public static readonly decimal TOLERANCE_FOR_TAX_DIFFERENCE_IN_ITERATION = 0.0001m;

        // For a proper calculation the maximum number of iterations is set to 50.
        // The real number of iteration is expected to be below that value.
        public const int MAX_NUMBER_OF_ITERATIONS = 50;

        // Maximum number of years calculated after the last year of open ended phases.
        public const int MAX_ADDITIONAL_YEARS_TO_CONSIDER = 50;

        /// <summary>
        /// Lets a different income calculator be supplied; the shared Instance always wires in
        /// IncomeAssetCalculations.Instance.
        /// </summary>
        public MaintenancePaymentsCaseCalculation(ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations)
        {
            _incomeCalculator = incomeAssetCalculations;
        }

        /// <summary>
        /// ExecutionAndPublication makes the factory run only once, even when several threads touch
        /// Instance for the first time together.
        /// </summary>
        private static readonly Lazy<MaintenancePaymentsCaseCalculation> _instance = new Lazy<MaintenancePaymentsCaseCalculation>(() => new MaintenancePaymentsCaseCalculation(IncomeAssetCalculations.Instance), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        public static MaintenancePaymentsCaseCalculation Instance => _instance.Value;

        /// <summary>
        /// Throws on a null parameter, but returns null when either adult is missing, so callers
        /// must handle a null result. Otherwise it fills the before-payment taxes, the entered
        /// phase results and the after-payment results, in that order.
        /// </summary>
        public MaintenancePaymentsCaseResult Calculate(MaintenancePaymentsCaseParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            if (parameter.AdultLeading is null || parameter.AdultSecond is null)
            {
                return null;
            }

            // Both adult result objects are created before any calculation, so their PersonId is
            // set even when the after-payment part later produces nothing.
            var result = new MaintenancePaymentsCaseResult
            {
                AdultTaxesResultsLeading = new AdultTaxesResults
                {
                    PersonId = parameter.AdultLeading.Id,
                },
                AdultTaxesResultsSecond = new AdultTaxesResults
                {
                    PersonId = parameter.AdultSecond.Id,
                },
            };

            var beforeMaintenancePaymentsTaxParameter = new BeforeMaintenancePaymentsTaxParameter
            {
                TaxYear = parameter.TaxYear,
                AdultLeading = parameter.AdultLeading,
                AdultSecond = parameter.AdultSecond,
                Children = parameter.Children,
                IsAdultLeadingReceiver = parameter.IsAdultLeadingReceiver,
            };

            // The before-payment taxes come from a separate calculator and do not depend on the
            // iteration further down.
            var beforeMaintenancePaymentsTaxResults = IncomeAssetTaxesCalculationBeforeMaintenancePayments.Instance.Calculate(beforeMaintenancePaymentsTaxParameter);
            result.AdultTaxesResultsLeading.BeforeMaintenancePaymentsTaxResults = beforeMaintenancePaymentsTaxResults.BeforeMaintenancePaymentsTaxResultsLeading;
            result.AdultTaxesResultsSecond.BeforeMaintenancePaymentsTaxResults = beforeMaintenancePaymentsTaxResults.BeforeMaintenancePaymentsTaxResultsSecond;

            // Incomes are read with a null-conditional, so an adult without TaxData passes null
            // incomes here instead of failing.
            var calculateEnteredPhasesResultsParameter = new EnteredPhasesCalculationResultsParameter
            {
                PhasesLeading = parameter.AdultLeading.Phases,
                IncomesLeading = parameter.AdultLeading.TaxData?.Incomes,
                PhasesSecond = parameter.AdultSecond.Phases,
                IncomesSecond = parameter.AdultSecond.TaxData?.Incomes,
                Children = parameter.Children,
            };
            result.EnteredPhasesCalculationResults = EnteredPhasesCalculationResultsCalculation.Instance.Calculate(calculateEnteredPhasesResultsParameter);

            // IterateTaxes returns null when phases or zip/city data are missing. The
            // null-conditionals then leave both after-payment lists null, and ConvertFamilyPhases
            // receives null phase results.
            var overviewResults = IterateTaxes(parameter);
            result.AdultTaxesResultsLeading.AfterMaintenancePaymentsTaxOverviewResults = overviewResults?.AdultResultsLeading;
            result.AdultTaxesResultsSecond.AfterMaintenancePaymentsTaxOverviewResults = overviewResults?.AdultResultsSecond;
            result.FamilyPhaseResults = PhaseResultMapper.ConvertFamilyPhases(overviewResults?.PhaseResults, parameter.IsAdultLeadingReceiver);

            return result;
        }

        /// <summary>
        /// Produces one after-payment result per year for each adult, plus every phase result of
        /// every year, with neighbouring identical phases merged at the end.
        /// </summary>
        private MaintenancePaymentsResults IterateTaxes(MaintenancePaymentsCaseParameter n)
        {
            // Because || stops early, the zip/city checks run only after both phase checks pass. A
            // failure in any of the four checks skips the whole after-payment calculation.
            if (CommonLogic.CheckIfAdultHasPhases(n.AdultLeading?.Phases) == false
                || CommonLogic.CheckIfAdultHasPhases(n.AdultSecond?.Phases) == false
                || n.AdultLeading.TaxData.CheckIfPersonHasZipCity() == false
                || n.AdultSecond.TaxData.CheckIfPersonHasZipCity() == false)
            {
                return null;
            }

            // The year range, and whether phases are open-ended, come from both adults' phases
            // together with the children, so the loops below cover the widest span.
            StartAndEndYearOfPhases startAndEndYearOfPhases = n.AdultLeading.Phases.GetStartAndEndYearOfPhases(n.AdultSecond.Phases, n.Children);
            var result = new MaintenancePaymentsResults
            {
                PhaseResults = new List<FamilyPhaseIntermediateResult>(),
                AdultResultsLeading = new List<AfterMaintenancePaymentsAdultTaxYearResult>(),
                AdultResultsSecond = new List<AfterMaintenancePaymentsAdultTaxYearResult>(),
            };

            // Calculation of taxes for the years covered by the phases
            for (int j = startAndEndYearOfPhases.MinTaxYear; j <= startAndEndYearOfPhases.MaxTaxYear; j++)
            {
                // Each year is solved on its own, and its results are appended in year order.
                TaxYearResult t = CalculateTaxOfTaxYear(j, n, startAndEndYearOfPhases);
                AddToOverviewResult(result, t);
            }

            //Open ended phases: further years are calculated until the results no longer change.
            if (startAndEndYearOfPhases.IsOpenEnded)
            {
                // For a last phase year Y this tries years Y+1 through Y+50. If no year ever
                // matches the one before it, the loop just stops after those 50 years and raises
                // no error.
                for (int j = startAndEndYearOfPhases.MaxTaxYear + 1; j <= startAndEndYearOfPhases.MaxTaxYear + MAX_ADDITIONAL_YEARS_TO_CONSIDER; j++)
                {
                    // Validating tax result for the last year with result for the previous tax year.
                    var lastYearResult = result.PhaseResults.Last();
                    // The new year's first phase is compared with the last phase already stored.
                    // When they match, that year is not added and no later years are calculated.
                    TaxYearResult t = CalculateTaxOfTaxYear(j, n, startAndEndYearOfPhases);
                    if (CommonLogic.CheckIfPhaseResultsAreTheSame(t.FamilyPhaseResults.First(), lastYearResult))
                    {
                        break;
                    }
                    AddToOverviewResult(result, t);
                }
            }

            // Identical phases are connected together before interpretation.
            result.PhaseResults = CommonLogic.ConnectPhasesWithIdenticalResults(result.PhaseResults);
            return result;
        }

        /// <summary>
        /// Each call appends exactly one yearly entry per adult, so the two adult lists stay the
        /// same length. The phase list grows by however many phases that year produced.
        /// </summary>
        private void AddToOverviewResult(MaintenancePaymentsResults overviewResult, TaxYearResult taxYearResult)
        {
            overviewResult.PhaseResults.AddRange(taxYearResult.FamilyPhaseResults);
            overviewResult.AdultResultsLeading.Add(taxYearResult.AfterMaintenancePaymentsTaxYearResultLeading);
            overviewResult.AdultResultsSecond.Add(taxYearResult.AfterMaintenancePaymentsTaxYearResultSecond);
        }

        /// <summary>
        /// The phases are first consolidated for the single year passed in, using the overall year
        /// span, and then handed to the tax solver.
        /// </summary>
        private TaxYearResult CalculateTaxOfTaxYear(int taxYear, MaintenancePaymentsCaseParameter n, StartAndEndYearOfPhases startAndEndYearOfPhases)
        {
            // Aim of this is to generate phases (after applying any rules related to maintenance payments) to calculate taxes on.
            PhaseConsolidationParameter phaseConsolidationParameter = new PhaseConsolidationParameter
            {
                TaxYear = taxYear,
                PhasesAdultLeading = n.AdultLeading.Phases,
                PhasesAdultSecond = n.AdultSecond.Phases,
                Children = n.Children,
                StartAndEndYearOfPhases = startAndEndYearOfPhases,
            };
            // The consolidated phases are the objects whose tax fields the solver writes to in
            // every pass.
            List<FamilyPhase> phasesAfterConsolidation = PhaseConsolidationInTaxYear.Instance.Calculate(phaseConsolidationParameter);
            return CalculateTaxInTaxYearForPhases(taxYear, n, phasesAfterConsolidation);
        }

        /// <summary>
        /// Solves the circular dependency for one year. Each pass runs every phase with the monthly
        /// taxes from the previous pass, totals the year's amounts, gets each adult's yearly tax
        /// and spreads it back over the phases. This repeats until no per-phase tax moves by the
        /// tolerance or more; after MAX_NUMBER_OF_ITERATIONS passes it throws instead.
        /// </summary>
        private TaxYearResult CalculateTaxInTaxYearForPhases(
            int t,
            MaintenancePaymentsCaseParameter n,
            List<FamilyPhase> familyPhases)
        {
            var result = new TaxYearResult();
            int phasesCount = familyPhases.Count;
            var phaseChildrenCount = new List<int>();
            // A phase with null Children counts as having zero children. These counts size each
            // phase's child tax slots and bound every child loop below.
            familyPhases.ForEach(phase => phaseChildrenCount.Add(phase.Children != null ? phase.Children.Count : 0));
            // Children are split between the adults by the receiver flag, so each adult's tax call
            // only sees their own children.
            List<ChildDto> childrenLeading = CommonLogic.GetChildrenWithLeading(n.IsAdultLeadingReceiver, n.Children);
            List<ChildDto> childrenSecond = CommonLogic.GetChildrenWithSecond(n.IsAdultLeadingReceiver, n.Children);
            // Two separate lists are needed: one holds the previous pass and one the current pass.
            // The convergence check compares them slot by slot, and CopyCurrentResultToLast copies
            // values across without sharing objects.
            List<AmountsBase> lastTaxLeadingSoFar = CreateResultsList(phasesCount, phaseChildrenCount);
            List<AmountsBase> taxResultLeadingSoFar = CreateResultsList(phasesCount, phaseChildrenCount);
            var phaseResults = new FamilyPhaseIntermediateResult[phasesCount];

            int iteratedIndex;
            bool earlyBreak = false;
            // iteratedIndex is kept outside the loop, but only earlyBreak decides afterwards
            // whether the loop converged.
            for (iteratedIndex = 0; iteratedIndex < MAX_NUMBER_OF_ITERATIONS; iteratedIndex++)
            {
                // Calculate all phases with the taxes of the previous iteration.
                for (int i = 0; i < phasesCount; i++)
                {
                    var p = new PhaseCalculationParameter
                    {
                        IsAdultLeadingReceiver = n.IsAdultLeadingReceiver,
                        FamilyPhase = familyPhases[i],
                        IncomesLeading = n.AdultLeading.TaxData.Incomes,
                        IncomesSecond = n.AdultSecond.TaxData.Incomes,
                        SavingsRateBeforeSeparationYearly = n.SavingsRateBeforeSeparationYearly,
                        AdditionalCostsDueToSeparationYearly = n.AdditionalCostsDueToSeparationYearly,
                    };
                    // p.FamilyPhase is the same object as familyPhases[i], so these lines write
                    // the previous pass's taxes straight into the consolidated phases, where
                    // PhaseCalculation reads them.
                    p.FamilyPhase.PhaseLeading.TaxesMonthly = taxResultLeadingSoFar[i].PrimaryAmount;
                    p.FamilyPhase.PhaseSecond.TaxesMonthly = taxResultLeadingSoFar[i].SecondaryAmount;
                    for (int k = 0; k < phaseChildrenCount[i]; k++)
                    {
                        // ZeroedAmounts holds one tax value per child of the phase, in the same
                        // order as the phase's Children.
                        p.FamilyPhase.Children[k].Phase.TaxesReceiverMonthly = taxResultLeadingSoFar[i].ZeroedAmounts[k];
                    }
                    // Every phase result is replaced on each pass, so only the results of the
                    // converged pass remain.
                    phaseResults[i] = PhaseCalculation.Instance.Calculate(p);
                }

                // All totals start again at zero on every pass, because they are rebuilt from that
                // pass's phase results.
                decimal netSalaryChangeLeadingTotal = 0, netSalaryChangeSecondTotal = 0;
                decimal otherIncomeChangeLeadingTotal = 0, otherIncomeChangeSecondTotal = 0;
                decimal maintenancePaymentsTaxRelevantTotal = 0, maintenancePaymentsTotal = 0, childrenTaxesTotal = 0;
                decimal phaseAmountAdultTaxLeadingTotal = 0, phaseAmountAdultTaxSecondTotal = 0, phaseAmountChildren = 0;
                List<decimal> monthsOfPhases = new List<decimal>();
                for (int i = 0; i < phasesCount; i++)
                {
                    DateTime dtStart = phaseResults[i].StartDate.Date;
                    DateTime dtEnd = phaseResults[i].EndDate.Date;
                    // Each phase counts only the months it lasts within the tax year. These month
                    // counts weight every amount added to the yearly totals below.
                    decimal monthsOfPhase = PhaseLogic.GetDurationOfPhaseDuringYearInMonths(dtStart.Date, dtEnd.Date);
                    monthsOfPhases.Add(monthsOfPhase);

                    netSalaryChangeLeadingTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultLeading.NetSalaryChangeMonthly, monthsOfPhase);
                    netSalaryChangeSecondTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultSecond.NetSalaryChangeMonthly, monthsOfPhase);
                    otherIncomeChangeLeadingTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultLeading.OtherIncomeChangeMonthly, monthsOfPhase);
                    otherIncomeChangeSecondTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultSecond.OtherIncomeChangeMonthly, monthsOfPhase);
                    maintenancePaymentsTaxRelevantTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].MaintenancePaymentTaxRelevantTotalMonthly, monthsOfPhase);
                    maintenancePaymentsTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].MaintenancePaymentTotalMonthly, monthsOfPhase);
                    phaseAmountAdultTaxLeadingTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultLeading.IncomeAfterMaintenancePaymentMonthly, monthsOfPhase);
                    phaseAmountAdultTaxSecondTotal += PhaseLogic
                        .CalculatePhaseAmount(phaseResults[i].PhaseResultSecond.IncomeAfterMaintenancePaymentMonthly, monthsOfPhase);

                    // Children's incomes and taxes are added into single totals. The income total
                    // is later given to the receiving adult only.
                    for (int j = 0; j < phaseChildrenCount[i]; j++)
                    {
                        phaseAmountChildren += PhaseLogic.CalculatePhaseAmount(phaseResults[i].PhaseResultsChildren[j].IncomeAfterMaintenancePaymentMonthly, monthsOfPhase);
                        childrenTaxesTotal += PhaseLogic.CalculatePhaseAmount(phaseResults[i].PhaseResultsChildren[j].TaxesReceiverMonthly, monthsOfPhase);
                    }
                }
                // Dividing the weighted yearly sums by 12 gives the average monthly income used as
                // the denominator when the yearly tax is split across phases.
                decimal phaseAmountAdultTaxLeadingMonthly = phaseAmountAdultTaxLeadingTotal / 12;
                decimal phaseAmountAdultTaxSecondMonthly = phaseAmountAdultTaxSecondTotal / 12;
                decimal phaseAmountChildrenMonthly = phaseAmountChildren / 12;

                decimal paymentsPaidLeading, paymentsPaidSecond, paymentsReceivedLeading, paymentsReceivedSecond;
                paymentsPaidLeading = paymentsPaidSecond = paymentsReceivedLeading = paymentsReceivedSecond = 0;
                // Only the tax-relevant payments reach the tax calculation. For example, with the
                // leading adult as receiver and 6000 tax-relevant, leading receives 6000, second
                // pays 6000, and the other two amounts stay zero.
                if (n.IsAdultLeadingReceiver)
                {
                    paymentsReceivedLeading = paymentsPaidSecond = maintenancePaymentsTaxRelevantTotal;
                }
                else
                {
                    paymentsReceivedSecond = paymentsPaidLeading = maintenancePaymentsTaxRelevantTotal;
                }
                // Each adult's tax input gets this year, their own children, their summed salary
                // and other-income changes, and their paid or received payments.
                var incomeAssetCalculationParamLeading = IncomeAssetParamsBuilder.BuildIncomeAssetParams(t, n.AdultLeading, childrenLeading, netSalaryChangeLeadingTotal, otherIncomeChangeLeadingTotal, paymentsPaidLeading, paymentsReceivedLeading);
                var incomeAssetCalculationParamSecond = IncomeAssetParamsBuilder.BuildIncomeAssetParams(t, n.AdultSecond, childrenSecond, netSalaryChangeSecondTotal, otherIncomeChangeSecondTotal, paymentsPaidSecond, paymentsReceivedSecond);

                var incomeAssetCalculationResultLeading = _incomeCalculator.Calculate(incomeAssetCalculationParamLeading);
                var incomeAssetCalculationResultSecond = _incomeCalculator.Calculate(incomeAssetCalculationParamSecond);
                decimal taxResultLeadingTotal = incomeAssetCalculationResultLeading.TaxTotal;
                decimal taxResultSecondTotal = incomeAssetCalculationResultSecond.TaxTotal;
                // The receiver's shared income also includes the children's income, because the
                // children's tax share below is cut from the receiver's tax.
                if (n.IsAdultLeadingReceiver)
                {
                    phaseAmountAdultTaxLeadingMonthly += phaseAmountChildrenMonthly;
                }
                else
                {
                    phaseAmountAdultTaxSecondMonthly += phaseAmountChildrenMonthly;
                }

                // Calculate taxes for all phases in a year based on amounts of elements provided.
                for (int i = 0; i < phasesCount; i++)
                {
                    // Each phase's monthly tax is its income's share of the adult's shared monthly
                    // income, applied to the yearly tax and then divided by 12.
                    taxResultLeadingSoFar[i].PrimaryAmount = CalculateAnnualTax(taxResultLeadingTotal, monthsOfPhases[i], phaseResults[i].PhaseResultLeading.IncomeAfterMaintenancePaymentMonthly, phaseAmountAdultTaxLeadingMonthly);
                    taxResultLeadingSoFar[i].SecondaryAmount = CalculateAnnualTax(taxResultSecondTotal, monthsOfPhases[i], phaseResults[i].PhaseResultSecond.IncomeAfterMaintenancePaymentMonthly, phaseAmountAdultTaxSecondMonthly);
                    for (int j = 0; j < phaseChildrenCount[i]; j++)
                    {
                        // A child's tax is always taken from the receiving adult's yearly tax and
                        // shared income, never from the payer's.
                        if (n.IsAdultLeadingReceiver)
                        {
                            taxResultLeadingSoFar[i].ZeroedAmounts[j] = CalculateAnnualTax(taxResultLeadingTotal, monthsOfPhases[i], phaseResults[i].PhaseResultsChildren[j].IncomeAfterMaintenancePaymentMonthly, phaseAmountAdultTaxLeadingMonthly);
                        }
                        else
                        {
                            taxResultLeadingSoFar[i].ZeroedAmounts[j] = CalculateAnnualTax(taxResultSecondTotal, monthsOfPhases[i], phaseResults[i].PhaseResultsChildren[j].IncomeAfterMaintenancePaymentMonthly, phaseAmountAdultTaxSecondMonthly);
                        }
                    }
                }

                // Compare to previous results of iteration
                if (CheckIfResultListsAreTheSame(lastTaxLeadingSoFar, taxResultLeadingSoFar) == true)
                {
                    // Put last results into phases and complete the method.
                    for (int i = 0; i < phasesCount; i++)
                    {
                        // On convergence the last calculated taxes are written into the phase
                        // results, since those results were made with the previous pass's taxes.
                        phaseResults[i].PhaseResultLeading.TaxesMonthly = taxResultLeadingSoFar[i].PrimaryAmount;
                        phaseResults[i].PhaseResultSecond.TaxesMonthly = taxResultLeadingSoFar[i].SecondaryAmount;
                        for (int j = 0; j < phaseChildrenCount[i]; j++)
                        {
                            phaseResults[i].PhaseResultsChildren[j].TaxesReceiverMonthly = taxResultLeadingSoFar[i].ZeroedAmounts[j];
                        }
                    }

                    result.FamilyPhaseResults = phaseResults.ToList();
                    // Both adults get the same payment figures. The non-tax-relevant part is the
                    // total minus the tax-relevant part: a total of 10000 with 6000 tax-relevant
                    // gives 4000.
                    result.AfterMaintenancePaymentsTaxYearResultLeading = new AfterMaintenancePaymentsAdultTaxYearResult
                    {
                        TaxYear = t,
                        PaymentsTaxRelevant = maintenancePaymentsTaxRelevantTotal,
                        PaymentsNonTaxRelevant = maintenancePaymentsTotal - maintenancePaymentsTaxRelevantTotal,
                        TotalTax = taxResultLeadingTotal,
                    };
                    result.AfterMaintenancePaymentsTaxYearResultSecond = new AfterMaintenancePaymentsAdultTaxYearResult
                    {
                        TaxYear = t,
                        PaymentsTaxRelevant = maintenancePaymentsTaxRelevantTotal,
                        PaymentsNonTaxRelevant = maintenancePaymentsTotal - maintenancePaymentsTaxRelevantTotal,
                        TotalTax = taxResultSecondTotal,
                    };
                    // The split into the children's share and the rest is filled only for the
                    // receiving adult. For example, a total tax of 9000 with 1500 for the children
                    // gives 7500 without the children's share.
                    if (n.IsAdultLeadingReceiver)
                    {
                        result.AfterMaintenancePaymentsTaxYearResultLeading.TaxShareChildren = childrenTaxesTotal;
                        result.AfterMaintenancePaymentsTaxYearResultLeading.TaxWithoutChildrenShare = taxResultLeadingTotal - childrenTaxesTotal;
                    }
                    else
                    {
                        result.AfterMaintenancePaymentsTaxYearResultSecond.TaxShareChildren = childrenTaxesTotal;
                        result.AfterMaintenancePaymentsTaxYearResultSecond.TaxWithoutChildrenShare = taxResultSecondTotal - childrenTaxesTotal;
                    }

                    // earlyBreak marks a converged result; without it the code after the loop
                    // would throw.
                    earlyBreak = true;
                    break;
                }
                // copy lastTaxValues to use in next iteration
                CopyCurrentResultToLast(lastTaxLeadingSoFar, taxResultLeadingSoFar);
            }

            // Reached when every pass still had some value moving by the tolerance or more; the
            // year then has no result at all.
            if (earlyBreak == false)
            {
                throw new NoConvergenceException($"After {MAX_NUMBER_OF_ITERATIONS} no convergence occured");
            }

            return result;
        }

        /// <summary>
        /// Copies values one by one into the existing objects so the two lists never share an
        /// AmountsBase. If they shared objects, the next comparison would always report no change.
        /// </summary>
        private void CopyCurrentResultToLast(List<AmountsBase> lastResults, List<AmountsBase> currentResults)
        {
            for (int i = 0; i < currentResults.Count; i++)
            {
                lastResults[i].PrimaryAmount = currentResults[i].PrimaryAmount;
                lastResults[i].SecondaryAmount = currentResults[i].SecondaryAmount;
                for (int j = 0; j < currentResults[i].ZeroedAmounts.Count; j++)
                {
                    lastResults[i].ZeroedAmounts[j] = currentResults[i].ZeroedAmounts[j];
                }
            }
        }

        /// <summary>
        /// Returns false at the first slot outside the tolerance: primary amount, then secondary
        /// amount, then each child amount. Both lists must have the same shape, which holds because
        /// both come from CreateResultsList with the same counts.
        /// </summary>
        private bool CheckIfResultListsAreTheSame(List<AmountsBase> oldResults, List<AmountsBase> newResults)
        {
            for (int i = 0; i < newResults.Count; i++)
            {
                if (CheckIfResultIsInTolerance(newResults[i].PrimaryAmount, oldResults[i].PrimaryAmount) == false)
                {
                    return false;
                }
                if (CheckIfResultIsInTolerance(newResults[i].SecondaryAmount, oldResults[i].SecondaryAmount) == false)
                {
                    return false;
                }
                for (int k = 0; k < newResults[i].ZeroedAmounts.Count; k++)
                {
                    if (CheckIfResultIsInTolerance(newResults[i].ZeroedAmounts[k], oldResults[i].ZeroedAmounts[k]) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uses a strict less-than comparison against the absolute difference, so the order of the
        /// two arguments does not matter.
        /// </summary>
        private bool CheckIfResultIsInTolerance(decimal value1, decimal value2) => Math.Abs(value1 - value2) < TOLERANCE_FOR_TAX_DIFFERENCE_IN_ITERATION;

        /// <summary>
        /// Creates one AmountsBase per phase, each sized by that phase's child count from the list
        /// passed in.
        /// </summary>
        private List<AmountsBase> CreateResultsList(int phasesCount, List<int> phaseTaxWithTypesCount)
        {
            var result = new List<AmountsBase>();
            for (int i = 0; i < phasesCount; i++)
            {
                var currentValue = new AmountsBase(phaseTaxWithTypesCount[i]);
                result.Add(currentValue);
            }
            return result;
        }

        /// <summary>
        /// The result is a monthly amount: the yearly tax times the phase's monthly income, divided
        /// by the shared monthly income, then by 12.
        /// </summary>
        private decimal CalculateAnnualTax(decimal taxRelevantIncome, decimal monthsOfPhase, decimal netMaintenancePaymentSum, decimal sharedNetSalary)
        {
            // Distributes the adult's annual tax by this phase's share of the weighted income.
            // Example: tax 12000, phase income 3000, shared income 2000 gives
            // 12000*3000 = 36,000,000, divided by 2000 = 18000, divided by 12 = 1500 per month.
            var provisionalResult = taxRelevantIncome * netMaintenancePaymentSum;
            // A shared income of zero skips the division instead of failing. The result is then
            // yearly tax times phase income divided by 12, so a phase income of 0 gives 0.
            if (sharedNetSalary != 0)
            {
                provisionalResult /= sharedNetSalary;
            }
            return provisionalResult / 12;
        }
    }
}
