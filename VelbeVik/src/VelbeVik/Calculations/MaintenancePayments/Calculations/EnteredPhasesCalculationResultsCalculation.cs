/*
 * Builds monthly per-phase figures for the leading adult, the second adult and each child from the
 * entered phase data. Calculate gates each group on a CommonLogic check, then hands the phase
 * lists to AddResultAdults or AddResultChildren, which turn every phase into one result item.
 * Adult income totals come from yearly income items spread over twelve months, plus the phase's
 * own monthly change. The calculator holds no state, and one shared instance is reached through
 * Instance.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Models.MaintenancePayments.V2.Dto;
using VelbeVik.Models.MaintenancePayments.V2.Enums;
using System.Threading;

namespace VelbeVik.Calculations.MaintenancePayments.Calculations
{
    public class EnteredPhasesCalculationResultsCalculation : ICalculator<EnteredPhasesCalculationResultsParameter, EnteredPhasesCalculationResults>
    {
        /// <summary>
        /// Divisor that turns the yearly income sums below into monthly figures.
        /// </summary>
        public const int NUMBER_OF_MONTHS_IN_YEAR = 12;


        /// <summary>
        /// Private so the only instance is the one created by _instance.
        /// </summary>
        private EnteredPhasesCalculationResultsCalculation() { }

        /// <summary>
        /// ExecutionAndPublication ensures that concurrent first reads of Instance still create
        /// just one object.
        /// </summary>
        private static readonly Lazy<EnteredPhasesCalculationResultsCalculation> _instance =
            new Lazy<EnteredPhasesCalculationResultsCalculation>(() => new EnteredPhasesCalculationResultsCalculation(),
                LazyThreadSafetyMode.ExecutionAndPublication);

        public static EnteredPhasesCalculationResultsCalculation Instance
        {
            get => _instance.Value;
        }

        public EnteredPhasesCalculationResults Calculate(EnteredPhasesCalculationResultsParameter parameter)
        {
            EnteredPhasesCalculationResults result = new EnteredPhasesCalculationResults
            {
                ResultsAdults = new List<EnteredPhaseCalculationResultAdult>(),
                ResultsChildren = new List<EnteredPhaseCalculationResultChild>()
            };

            // The three checks are made up front, and a group whose check fails adds nothing to
            // the result, leaving its list empty but not null.
            bool checkLead = CommonLogic.CheckIfAdultHasPhases(parameter.PhasesLeading);
            bool checkSec = CommonLogic.CheckIfAdultHasPhases(parameter.PhasesSecond);
            bool checkChildrenp = CommonLogic.CheckIfThereAreAnyChildrenPhases(parameter.Children);
            if (checkLead)
            {                                
                // Leading-adult results come first in ResultsAdults, followed by second-adult
                // results, so the list's order tells the two adults apart.
                result.ResultsAdults.AddRange(AddResultAdults(parameter.PhasesLeading, parameter.IncomesLeading));
            }
            if (checkSec)
            {
                result.ResultsAdults.AddRange(AddResultAdults(parameter.PhasesSecond, parameter.IncomesSecond));
            }
            if (checkChildrenp)
            {
                foreach (var child in parameter.Children)
                {
                    // Children without phases are skipped individually, even when the group check
                    // passed.
                    if (child.Phases != null && child.Phases.Any())
                    {
                        result.ResultsChildren.AddRange(AddResultChildren(child.Phases));
                    }
                }
            }            
            return result;
        }

        /// <summary>
        /// Produces one result per phase in input order. The income totals are recomputed for each
        /// phase from the same list, so phases differ only by their monthly change amounts. Null
        /// incomes count as zero, which leaves just the change.
        /// </summary>
        private List<EnteredPhaseCalculationResultAdult> AddResultAdults(List<PhaseAdultDto> phasesAdult, List<IncomeItemDto> incomes)
        {
            List<EnteredPhaseCalculationResultAdult> resultsPhasesAdults = new List<EnteredPhaseCalculationResultAdult>();
            foreach (var phase in phasesAdult)
            {
                var result = new EnteredPhaseCalculationResultAdult
                {
                    PhaseId = phase.PhaseId,
                    TotalLivingCostsMonthly = CommonLogic.CalculateLivingCostsOfAdultMonthly(phase.LivingCostsMonthly),
                    TotalNetIncomeWithChangeMonthly =
                        (incomes != null
                            ? incomes
                                    .Where(x => x.IncomeType
                                                    .Equals(MaintenancePaymentIncomeType.Salary))
                                    .Sum(x => x.Amount)
                            : decimal.Zero) / NUMBER_OF_MONTHS_IN_YEAR + phase.NetSalaryChangeMonthly,

                    TotalallOtherIncomesWithChangeMonthly =
                        (incomes != null
                          ? incomes
                                    .Where(x => !x.IncomeType
                                                    .Equals(MaintenancePaymentIncomeType.Salary))
                                    .Sum(x => x.Amount)
                             : decimal.Zero) / NUMBER_OF_MONTHS_IN_YEAR + phase.OtherIncomeChangeMonthly
                };
                resultsPhasesAdults.Add(result);
            }
           
            return resultsPhasesAdults;
        }
        /// <summary>
        /// Maps each child phase to separate monthly living-cost totals for the leading and second
        /// parent.
        /// </summary>
        private List<EnteredPhaseCalculationResultChild> AddResultChildren(List<PhaseChildDto> phasesChildren)
        {
            List<EnteredPhaseCalculationResultChild> resultsPhasesChildren = new List<EnteredPhaseCalculationResultChild>();
            foreach (var phase in phasesChildren)
            {
                var result = new EnteredPhaseCalculationResultChild
                {
                    PhaseId = phase.PhaseId,
                    TotalLivingCostsMonthlyLeading = CommonLogic.CalculateLivingCostsOfChildMonthly(phase.LivingCostsMonthlyLeading),
                    TotalLivingCostsMonthlySecond = CommonLogic.CalculateLivingCostsOfChildMonthly(phase.LivingCostsMonthlySecond)
                };
                resultsPhasesChildren.Add(result);
            }
            return resultsPhasesChildren;
        }
    }
}
