using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Logic
{
    /// <summary>
    /// Methods used by multiple different classes are located here.
    /// </summary>
    public static class CommonLogic
    {
        public const int NUMBER_OF_MONTHS_IN_YEAR = 12;

        /// <summary>
        /// Gets adult with leading children.
        /// </summary>
        /// <param name="isAdultLeadingReceiver">if true, adult with leading children.</param>
        /// <param name="children">The children.</param>
        /// <returns>The children of the adult with children as leading.</returns>
        public static List<ChildDto> GetChildrenWithLeading(bool isAdultLeadingReceiver, List<ChildDto> children)
        {
            // Returns the children only for the leading adult; the second adult gets null.
            return isAdultLeadingReceiver ? children : null;
        }

        /// <summary>
        /// Gets adult with second children.
        /// </summary>
        /// <param name="isAdultLeadingReceiver">if true, adult with leading children.</param>
        /// <param name="children">The children.</param>
        /// <returns>The children of the adult with children as second.</returns>
        public static List<ChildDto> GetChildrenWithSecond(bool isAdultLeadingReceiver, List<ChildDto> children)
        {
            // The inverse of GetChildrenWithLeading: the second adult gets the children only when
            // the leading adult is not the receiver.
            return isAdultLeadingReceiver ? null : children;
        }

        /// <summary>
        /// Checks if the adult has phases.
        /// </summary>
        /// <param name="phases">The phases of the adult.</param>
        /// <returns></returns>
        public static bool CheckIfAdultHasPhases(IEnumerable<PhaseAdultDto> phases)
        {
            return phases != null && phases.Any();
        }
        /// <summary>
        /// Checks if there are children phases.
        /// </summary>
        /// <param name="children">The children.</param>
        /// <returns></returns>
        public static bool CheckIfThereAreAnyChildrenPhases(IEnumerable<ChildDto> children)
        {
            if (children != null && children.Any())
            {
                // True as soon as one child has at least one phase; children with null or empty
                // phases are ignored.
                if (children.Where(n => n.Phases != null && n.Phases.Any()).Any())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if person has at least a zipcode or city.
        /// </summary>
        /// <param name="parameter">The function parameter.</param>
        /// <returns>true if a person has ZipCode or City.</returns>
        public static bool CheckIfPersonHasZipCity(this TaxDataDto parameter)
        {
            // Despite the summary, both a non-zero zip code and a non-empty city are required.
            return parameter != null && parameter.ZipCode != 0 && !string.IsNullOrEmpty(parameter.City);
        }

        /// <summary>
        /// Gets the start and end year of phases.
        /// </summary>
        /// <param name="phasesLeading">The phases leading.</param>
        /// <param name="phasesSecond">The phases second.</param>
        /// <param name="children">The children.</param>
        /// <returns>The earliest and latest use of the calculation.</returns>
        public static StartAndEndYearOfPhases GetStartAndEndYearOfPhases(
            this List<PhaseAdultDto> phasesLeading, List<PhaseAdultDto> phasesSecond, List<ChildDto> children)
        {
            var hasChildrenPhases = CheckIfThereAreAnyChildrenPhases(children);

            // Validation runs first so the year lookup can rely on ordered, gapless phases whose
            // only open end is the last phase.
            ValidateStartAndEndDatesOfPhasesOfAllPersons(phasesLeading, phasesSecond, children, hasChildrenPhases);

            // Both adult lists must be non-null and non-empty here, because First and Last are
            // called on them without a check.
            var startAndEndYear = GetStartAndEndYearOfPhasesOfAllPersons(phasesLeading, phasesSecond);

            // If the phases of the adults are open-ended, the end year is extended to the latest end date of the children phases.
            if (startAndEndYear.IsOpenEnded && hasChildrenPhases)
            {
                var endDates = new List<DateTime?>();
                // Takes each child's last phase by start date; its end date may be null when that
                // phase is open-ended, and such children do not widen the range.
                children.Where(n => n.Phases != null && n.Phases.Any()).ToList()
                    .ForEach(n => endDates.Add(n.Phases.OrderBy(p => p.StartDate.Date).Last().EndDate?.Date));

                var existingEndDates = endDates.Where(n => n.HasValue);
                if (existingEndDates.Any())
                {
                    var endDate = existingEndDates.OrderBy(n => n).Last();
                    var day = endDate.Value;
                    var year = day.Year;
                    // Math.Max means children can only push the end year later, never pull it
                    // earlier than the adults' last start year.
                    startAndEndYear.MaxTaxYear = Math.Max(startAndEndYear.MaxTaxYear, year);
                }
            }

            return startAndEndYear;
        }

        /// <summary>
        /// Validates the start and end dates of phases of all persons.
        /// </summary>
        /// <param name="phasesLeading">The phases leading.</param>
        /// <param name="phasesSecond">The phases second.</param>
        /// <param name="children">The children.</param>
        /// <param name="hasChildrenPhases">The calculation already has children phases.</param>
        public static void ValidateStartAndEndDatesOfPhasesOfAllPersons(
            List<PhaseAdultDto> phasesLeading, List<PhaseAdultDto> phasesSecond, List<ChildDto> children, bool hasChildrenPhases)
        {
            ValidateStartAndEndDatesOfPhasesOfOnePerson(phasesLeading);
            ValidateStartAndEndDatesOfPhasesOfOnePerson(phasesSecond);
            if (hasChildrenPhases)
            {
                // Called only when at least one child has phases; a child with null or empty
                // phases passes the per-person check unchanged.
                children.ForEach(n => ValidateStartAndEndDatesOfPhasesOfOnePerson(n.Phases));
            }
        }

        /// <summary>
        /// Checks the following. Phases are ordered by ascending StartDate.
        /// 1. There is a phase which starts before MIN_TAX_YEAR_INDIVIDUALS
        /// 2. There is a phase which does not have an End Date, but is not the last phase
        /// 3. There is a phase which StartDate of one phase does not have one day distance between EndDate of the previous phase.
        /// </summary>
        /// <param name="phases">The phases.</param>
        /// <exception cref="VelbeVik.Exceptions.InconsistentDataException">
        /// A phase of a person has a start date < MIN_TAX_YEAR_INDIVIDUALS.
        /// or
        /// A phase of a person has a start date > end date.
        /// or
        /// Phase {i} of a person has no end date and is not the last phase.
        /// or
        /// Phase {i} of a person does not start one day after the phase before ends.
        /// </exception>
        public static void ValidateStartAndEndDatesOfPhasesOfOnePerson(IEnumerable<PhaseDtoBase> phases)
        {
            // Null or empty lists count as valid, so a person without phases never throws here.
            if (phases == null || !phases.Any())
            {
                return;
            }

            // Sorting by start date lets the later checks compare each phase only with its
            // neighbour.
            var phasesOrderedAscending = phases.OrderBy(n => n.StartDate.Date).ToList();

            var minimumDate = phasesOrderedAscending.First().StartDate;
            // Only the earliest phase needs this year check, since every later phase starts on or
            // after it.
            if (minimumDate.Year < 2004)
            {
                throw new InconsistentDataException("A phase of a person has a start date < MIN_TAX_YEAR_INDIVIDUALS.");
            }

            // Go through the list of phases and check that no phase starts after its ending date.
            foreach (var phase in phasesOrderedAscending)
            {
                // An open-ended phase has no end date to compare with its start, so it skips this
                // check.
                if (phase.EndDate != null)
                {
                    if (phase.StartDate.Date > phase.EndDate.Value.Date)
                    {
                        throw new InconsistentDataException("A phase of a person has a start date > end date.");
                    }
                }
            }

            // Stops before the last phase, which is the only one allowed to have no end date.
            for (var i = 0; i < phasesOrderedAscending.Count - 1; i++)
            {
                // if the phase is not the last phase, an end date need to be set.
                if (phasesOrderedAscending[i].EndDate == null)
                {
                    throw new InconsistentDataException($"Phase {i} of a person has no end date and is not the last phase.");
                }

                var latestEndDate = phasesOrderedAscending[i].EndDate.Value;

                // Phases must be contiguous: an end of 31 March requires the next phase to start
                // on 1 April, so both gaps and overlaps are rejected.
                var tmpStartDateOfNextPhase = latestEndDate.AddDays(1);
                var startDateOfNextPhase = phasesOrderedAscending[i + 1].StartDate;

                // Only the date parts are compared, so times of day on the stored values do not
                // cause a mismatch.
                if (tmpStartDateOfNextPhase.Date != startDateOfNextPhase.Date)
                {
                    throw new InconsistentDataException($"Phase {i + 1} of a person does not start one day after the phase before ends.");
                }
            }
        }

        /// <summary>
        /// Calculates the living costs of an adult monthly.
        /// </summary>
        /// <param name="costs">The costs.</param>
        /// <returns>The costs adult per month.</returns>
        public static decimal CalculateLivingCostsOfAdultMonthly(LivingCostsAdultDto costs)
        {
            // A missing cost block counts as zero so a person without cost data still adds up.
            if (costs == null)
            {
                return 0M;
            }

            return costs.BasicAmount +
                   costs.HousingCosts +
                   costs.HealthInsurancePremiums +
                   costs.SpecialHealthCareCosts +
                   costs.MealsAwayFromHome +
                   costs.TravelCosts +
                   costs.CommunicationLumpSum +
                   costs.InsuranceLumpSum;
        }

        /// <summary>
        /// Calculates the living costs of child monthly.
        /// </summary>
        /// <param name="costs">The costs.</param>
        /// <returns>The costs child per month.</returns>
        public static decimal CalculateLivingCostsOfChildMonthly(LivingCostsChildDto costs)
        {
            // A missing cost block counts as zero, as for adults.
            if (costs == null)
            {
                return 0M;
            }

            return costs.BasicAmount +
                   costs.HousingCosts +
                   costs.HealthInsurancePremiums +
                   costs.SpecialHealthCareCosts +
                   costs.SchoolCosts +
                   costs.ExternalChildCareCosts +
                   costs.CommunicationLumpSum;
        }

        /// <summary>
        /// Connects phases with identical results.
        /// </summary>
        /// <param name="phaseResults">The list of phase results for each months.</param>
        /// <returns>The distinct list of phase results. Starting and ending date this phase</returns>
        /// <exception cref="ArgumentNullException">If the passed list is null.</exception>
        public static List<FamilyPhaseIntermediateResult> ConnectPhasesWithIdenticalResults(List<FamilyPhaseIntermediateResult> phaseResults)
        {
            if (phaseResults == null)
            {
                throw new ArgumentNullException(nameof(phaseResults));
            }

            var distinctPhaseResults = new List<FamilyPhaseIntermediateResult>();
            // An empty input gives an empty list, not an exception.
            if (phaseResults.Any())
            {
                // i always points at the last merged entry in distinctPhaseResults, while j walks
                // the input.
                var i = 0;
                // The first entry is the same object as the input item, so extending its EndDate
                // also changes phaseResults[0].
                distinctPhaseResults.Add(phaseResults[0]);

                for (var j = 0; j < phaseResults.Count - 1; j++)
                {
                    // Each result is compared with its direct predecessor rather than with the
                    // merged entry; equal neighbours form chains, so A=A=A collapses into one
                    // entry.
                    if (CheckIfPhaseResultsAreTheSame(phaseResults[j], phaseResults[j + 1]))
                    {
                        // Only the end date moves forward; the merged entry keeps the start date
                        // of the first result in the run.
                        distinctPhaseResults[i].EndDate = phaseResults[j + 1].EndDate.Date;
                    }
                    else
                    {
                        distinctPhaseResults.Add(phaseResults[j + 1]);
                        i++;
                    }
                }
            }

            return distinctPhaseResults;
        }

        /// <summary>
        /// Checks if phase results are the same.
        /// </summary>
        /// <param name="phaseResult1">The phase result1.</param>
        /// <param name="phaseResult2">The phase result2.</param>
        /// <exception cref="ArgumentNullException">Phase result 1 or phase result 2 null.</exception>
        /// <exception cref="InconsistentDataException">One of the adults or a PhaseResultsChildren is null, or phases do not have the same ChildId</exception>
        /// <returns>true, if the phase results are all identical.</returns>
        public static bool CheckIfPhaseResultsAreTheSame(FamilyPhaseIntermediateResult phaseResult1, FamilyPhaseIntermediateResult phaseResult2)
        {
            if (phaseResult1 == null)
            {
                throw new ArgumentNullException(nameof(phaseResult1));
            }

            if (phaseResult2 == null)
            {
                throw new ArgumentNullException(nameof(phaseResult2));
            }

            if (phaseResult1.PhaseResultLeading == null ||
                phaseResult1.PhaseResultSecond == null ||
                phaseResult2.PhaseResultLeading == null ||
                phaseResult2.PhaseResultSecond == null ||
                phaseResult1.PhaseResultsChildren == null ||
                phaseResult2.PhaseResultsChildren == null)
            {
                // Missing adult or child results are treated as inconsistent input rather than as
                // a difference between the two results.
                throw new InconsistentDataException("One of the adults or a PhaseResultsChildren is null");
            }

            if (phaseResult1.TotalIncomeOfAllPersonsMonthly != phaseResult2.TotalIncomeOfAllPersonsMonthly ||
                phaseResult1.IncomeToBeDistributedMonthly != phaseResult2.IncomeToBeDistributedMonthly ||
                phaseResult1.LivingCostsOfAllPersonsMonthly != phaseResult2.LivingCostsOfAllPersonsMonthly ||
                phaseResult1.OverplusTotalMonthly != phaseResult2.OverplusTotalMonthly ||
                phaseResult1.MaintenancePaymentForReceiverMonthly != phaseResult2.MaintenancePaymentForReceiverMonthly ||
                phaseResult1.MaintenancePaymentTaxRelevantTotalMonthly != phaseResult2.MaintenancePaymentTaxRelevantTotalMonthly ||
                !CheckIfPhasesAreSameAdult(phaseResult1.PhaseResultLeading, phaseResult2.PhaseResultLeading) ||
                !CheckIfPhasesAreSameAdult(phaseResult1.PhaseResultSecond, phaseResult2.PhaseResultSecond) ||
                phaseResult1.PhaseResultsChildren.Count != phaseResult2.PhaseResultsChildren.Count)
            {
                return false;
            }

            for (var i = 0; i < phaseResult1.PhaseResultsChildren.Count; i++)
            {
                // Children are matched by position, so both results must list the children in the
                // same order.
                if (!CheckIfPhasesAreSameChild(phaseResult1.PhaseResultsChildren[i], phaseResult2.PhaseResultsChildren[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static StartAndEndYearOfPhases GetStartAndEndYearOfPhasesOfAllPersons(
            List<PhaseAdultDto> phasesLeading, List<PhaseAdultDto> phasesSecond)
        {
            var startAndEndYear = new StartAndEndYearOfPhases();

            phasesLeading = phasesLeading.OrderBy(n => n.StartDate.Date).ToList();
            phasesSecond = phasesSecond.OrderBy(n => n.StartDate.Date).ToList();

            var (minDateLeading, maxDateLeading) = GetStartEndDateOfPhases(phasesLeading);
            var (minDateSecond, maxDateSecond) = GetStartEndDateOfPhases(phasesSecond);

            // The overlap window starts in the later of the two adults' first years, e.g. leading
            // from 2010 and second from 2012 gives 2012.
            var minimumYear = Math.Max(minDateLeading.Year, minDateSecond.Year);
            int maximumYear;

            if (maxDateLeading != null && maxDateSecond != null)
            {
                // When both adults have a closed last phase, the window ends in the earlier of the
                // two end years, so it covers only years in which both have phases.
                maximumYear = Math.Min(((DateTime)maxDateLeading).Year, ((DateTime)maxDateSecond).Year);
            }
            else if (maxDateLeading != null)
            {
                maximumYear = ((DateTime)maxDateLeading).Year;
            }
            else if (maxDateSecond != null)
            {
                maximumYear = ((DateTime)maxDateSecond).Year;
            }
            else
            {
                // With no end dates at all, the last start year is used as a provisional end, and
                // IsOpenEnded lets the caller stretch it with children's end dates.
                var maxEndDateOfPhaseOne = phasesLeading.Last().StartDate.Date;
                var maxEndDateOfPhaseTwo = phasesSecond.Last().StartDate.Date;
                maximumYear = Math.Max(maxEndDateOfPhaseOne.Year, maxEndDateOfPhaseTwo.Year);
                startAndEndYear.IsOpenEnded = true;
            }

            startAndEndYear.MinTaxYear = minimumYear;
            startAndEndYear.MaxTaxYear = maximumYear;
            return startAndEndYear;
        }

        private static (DateTime, DateTime?) GetStartEndDateOfPhases(List<PhaseAdultDto> phases)
        {
            // The list is expected to be sorted by start date already, so First holds the earliest
            // start and Last holds the closing end date.
            var minDateLeading = phases.First().StartDate.Date;
            // Null when the last phase is open-ended.
            DateTime? maxDateLeading = phases.Last().EndDate?.Date;

            return (minDateLeading, maxDateLeading);
        }

        private static bool CheckIfPhasesAreSameAdult(PhaseIntermediateResultAdult phase1, PhaseIntermediateResultAdult phase2)
        {
            if (phase1.TaxesMonthly != phase2.TaxesMonthly ||
                phase1.TotalIncomeMonthly != phase2.TotalIncomeMonthly ||
                phase1.TotalLivingCostsMonthly != phase2.TotalLivingCostsMonthly ||
                phase1.OverplusMonthly != phase2.OverplusMonthly ||
                phase1.NeedMonthly != phase2.NeedMonthly ||
                phase1.IncomeAfterMaintenancePaymentMonthly != phase2.IncomeAfterMaintenancePaymentMonthly ||
                phase1.IncomeAfterMaintenancePaymentYearly != phase2.IncomeAfterMaintenancePaymentYearly ||
                phase1.NetSalaryChangeMonthly != phase2.NetSalaryChangeMonthly ||
                phase1.OtherIncomeChangeMonthly != phase2.OtherIncomeChangeMonthly)
            {
                return false;
            }

            return true;
        }

        private static bool CheckIfPhasesAreSameChild(PhaseIntermediateResultChild phase1, PhaseIntermediateResultChild phase2)
        {
            // A different ChildId at the same position means the lists are out of step; this
            // throws instead of returning false so it is not merged or split silently.
            if (phase1.ChildId != phase2.ChildId)
            {
                throw new InconsistentDataException("Phases do not have the same ChildId");
            }

            if (phase1.TaxesReceiverMonthly != phase2.TaxesReceiverMonthly ||
                phase1.TotalLivingCostsLeadingMonthly != phase2.TotalLivingCostsLeadingMonthly ||
                phase1.TotalLivingCostsSecondMonthly != phase2.TotalLivingCostsSecondMonthly ||
                phase1.TotalLivingCostsLeadingAndSecondMonthly != phase2.TotalLivingCostsLeadingAndSecondMonthly ||
                phase1.OverplusMonthly != phase2.OverplusMonthly ||
                phase1.NeedMonthly != phase2.NeedMonthly ||
                phase1.NeedReceiverMonthly != phase2.NeedReceiverMonthly ||
                phase1.MaintenancePaymentMonthly != phase2.MaintenancePaymentMonthly)
            {
                return false;
            }

            if (phase1.DoesTheChildGetTheMaintenancePayment != phase2.DoesTheChildGetTheMaintenancePayment ||
                phase1.IncomeAfterMaintenancePaymentMonthly != phase2.IncomeAfterMaintenancePaymentMonthly)
            {
                return false;
            }

            if (phase1.IncomeAfterMaintenancePaymentYearly != phase2.IncomeAfterMaintenancePaymentYearly)
            {
                return false;
            }

            return true;
        }
    }
}
