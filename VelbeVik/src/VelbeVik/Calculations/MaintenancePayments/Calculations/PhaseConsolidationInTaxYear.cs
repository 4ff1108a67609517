using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.MaintenancePayments.Common;
using VelbeVik.Calculations.MaintenancePayments.Logic;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Calculations
{
    /// <summary>
    /// Consolidates phases of all involved persons into family phases specific to the given tax year. Starting from the start date of the first family phase specific to the given tax year the children may be split into sub phases according to changes in entitlement.
    /// </summary>
    public class PhaseConsolidationInTaxYear : ICalculator<PhaseConsolidationParameter, List<FamilyPhase>>
    {
        #region Singleton

        /// <summary>
        /// Lazy gives one shared instance, created on first access; the class keeps no state
        /// between calls.
        /// </summary>
        private static readonly Lazy<PhaseConsolidationInTaxYear> _instance = new Lazy<PhaseConsolidationInTaxYear>(() => new PhaseConsolidationInTaxYear());

        private PhaseConsolidationInTaxYear() { }

        public static PhaseConsolidationInTaxYear Instance
        {
            get { return _instance.Value; }
        }

        #endregion

        #region ICalculator<PhaseConsolidationParameter, List<FamilyPhase>>

        /// <summary>
        /// <para>Phases of all involved persons are consolidated into family phases specific to the given tax year.<br/>
        /// The resulting phases are tax year specific, means that start and end dates of the phases lie within the given tax year.<br/>
        /// Based on the given parameter (determines if a compensation in the end-of-education relevant phase should be calculated), the children may be split into sub phases according to changes in entitlement.<br/>
        /// Please note, that the single children are moved into the end-of-education relevant phase and will be treated as if their children statuses are changed to this phase in case the compensation should be calculated.
        /// </para>
        /// <returns>Family phases applicable in the given tax year</returns>
        /// </summary>
        /// <param name="parameter">Calculation parameter object holding the dates of the persons involved, the size of the time frame for a consistent family phase, and a flag how to handle the end-of-education</param>
        public List<FamilyPhase> Calculate(PhaseConsolidationParameter parameter)
        {
            // Check preconditions
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            // Tax years before 2004 are rejected.
            if (parameter.TaxYear < 2004)
            {
                throw new InconsistentDataException("Tax year < MIN_TAX_YEAR_INDIVIDUALS");
            }
            if (!CommonLogic.CheckIfAdultHasPhases(parameter.PhasesAdultLeading) || !CommonLogic.CheckIfAdultHasPhases(parameter.PhasesAdultSecond))
            {
                throw new InconsistentDataException("At least one adult does not have phases.");
            }
            var hasChildrenWithPhases = CommonLogic.CheckIfThereAreAnyChildrenPhases(parameter.Children);

            // Validation comes first, because the sorting and First/Last calls below assume each
            // adult has at least one phase with consistent dates.
            CommonLogic.ValidateStartAndEndDatesOfPhasesOfAllPersons(parameter.PhasesAdultLeading, parameter.PhasesAdultSecond, parameter.Children, hasChildrenWithPhases);

            var familyPhases = new List<FamilyPhase>();

            // Get all mandatory start and end dates dates of the family phases within the given tax year
            var startDates = new List<DateTime>();
            var endDates = new List<DateTime>();
            // 1 January starts the first range only when the phases already began in an earlier
            // year; otherwise the first start date comes from the adults' own phases.
            if (parameter.StartAndEndYearOfPhases.MinTaxYear < parameter.TaxYear)
            {
                // The phases started before the given tax year --> use the 1st day of the tax year.
                startDates.Add(new DateTime(parameter.TaxYear, Commons.MONTH_JANUAR, 1));
            }
            // An end date of 31 December is needed unless the phases close within or before this
            // year and are not open ended.
            if (!(parameter.StartAndEndYearOfPhases.MaxTaxYear <= parameter.TaxYear && !parameter.StartAndEndYearOfPhases.IsOpenEnded))
            {
                // The phases continue after the given tax year --> use the last day of the tax year.
                endDates.Add(new DateTime(parameter.TaxYear, Commons.MONTH_DEZEMBER, Commons.DAY_31));
            }
            // Get the mandatory start dates of the phases within the given tax year, which are given by changes in entitlement of the persons.

            var startDate = new DateTime(parameter.TaxYear, Commons.MONTH_JANUAR, 1);
            DateTime? endDateEndOfEducation = null;

            // Adults
            var lPhasesAdultLeading = parameter.PhasesAdultLeading.OrderBy(n => n.StartDate.Date).ToList();
            var lPhasesAdultSecond = parameter.PhasesAdultSecond.OrderBy(n => n.StartDate.Date).ToList();

            if (parameter.StartAndEndYearOfPhases.MinTaxYear == parameter.TaxYear)
            {
                var startDateLeading = lPhasesAdultLeading.First().StartDate;
                var startDateSecond = lPhasesAdultSecond.First().StartDate;
                // The later of the two adults' first start dates is used, because a family phase
                // needs a phase for both adults; dates of the first adult before that are ignored.
                startDate = startDateLeading.Date >= startDateSecond.Date ? startDateLeading.Date : startDateSecond.Date;
            }

            if (!parameter.StartAndEndYearOfPhases.IsOpenEnded && parameter.StartAndEndYearOfPhases.MaxTaxYear == parameter.TaxYear)
            {
                var endDateLeading = lPhasesAdultLeading.Last().EndDate?.Date;
                var endDateSecond = lPhasesAdultSecond.Last().EndDate?.Date;
                // Only one adult's last phase may be open-ended here; if both were null, Value
                // below would throw.
                if (endDateLeading == null)
                {
                    endDateEndOfEducation = endDateSecond.Value.Date;
                }
                else if (endDateSecond == null)
                {
                    endDateEndOfEducation = endDateLeading.Value.Date;
                }
                else
                {
                    // The earlier of the two final end dates limits the window for the same
                    // reason: after it, one adult has no phase.
                    endDateEndOfEducation = endDateLeading.Value.Date >= endDateSecond.Value.Date ? endDateSecond.Value.Date : endDateLeading.Value.Date;
                }
            }

            // All phases are passed, not only those of this year; the year and window checks
            // inside filter them.
            parameter.PhasesAdultLeading.ForEach(n => DetermineStartAndEndOfPhaseInActualTaxYear(parameter.TaxYear, n.StartDate.Date, n.EndDate?.Date, startDates, endDates, startDate.Date, endDateEndOfEducation));
            parameter.PhasesAdultSecond.ForEach(n => DetermineStartAndEndOfPhaseInActualTaxYear(parameter.TaxYear, n.StartDate.Date, n.EndDate?.Date, startDates, endDates, startDate.Date, endDateEndOfEducation));

            // Children
            if (hasChildrenWithPhases)
            {
                foreach (var child in parameter.Children)
                {
                    if (child.Phases != null && child.Phases.Any())
                    {
                        var lPhasesChild = child.Phases.OrderBy(n => n.StartDate.Date).ToList();
                        lPhasesChild.ForEach(n => DetermineStartAndEndOfPhaseInActualTaxYear(parameter.TaxYear, n.StartDate.Date, n.EndDate?.Date, startDates, endDates, startDate.Date, endDateEndOfEducation));
                        var firstStartDate = lPhasesChild.First().StartDate.Date;
                        var lastEndDate = lPhasesChild.Last().EndDate?.Date;

                        // If the child has phases before the start of the given tax year, ignore these phases.
                        if (firstStartDate.Year == parameter.TaxYear)
                        {
                            // In case that a child has a first phase initiated in the given tax year after the start of the first family phase, ensure that a family phase change is happening so that
                            // the compensations are not accumulated within the wrong family phases; for this reason the day before is added to the mandatory end dates of the phases.
                            if (firstStartDate.Date > startDate.Date)
                            {
                                // The day before the child's first phase closes the preceding
                                // family phase. For example, a first phase starting 2020-05-01
                                // adds 2020-04-30 as an end date, which pairs with the child's own
                                // start date added above.
                                endDates.Add(firstStartDate.AddDays(-1).Date);
                            }
                        }
                        if (lastEndDate != null && lastEndDate.Value.Year == parameter.TaxYear)
                        {
                            // A child ending on 31 December needs no following start date, because
                            // the tax year and its family phases end there as well.
                            if (lastEndDate.Value.Date != new DateTime(parameter.TaxYear, Commons.MONTH_DEZEMBER, Commons.DAY_31))
                            {
                                // If the child has a last phase ending in the given tax year before the end of the last family phase, ensure that a family phase change is happening so that
                                // the compensations are not accumulated within the wrong family phases; for this reason the following day is added to the mandatory start dates of the phases.
                                if (endDateEndOfEducation == null)
                                {
                                    // The day after the child's last phase opens the next family
                                    // phase. For example, a last phase ending 2020-08-31 adds
                                    // 2020-09-01, which pairs with the end date added for that
                                    // phase.
                                    startDates.Add(lastEndDate.Value.AddDays(1).Date);
                                }
                                else if (lastEndDate.Value.Date < endDateEndOfEducation.Value.Date)
                                {
                                    startDates.Add(lastEndDate.Value.AddDays(1).Date);
                                }
                            }
                        }
                    }
                }
                // Determine the sub phases which result into changes of entitlement because of the children.
                CalculateSubPhasesByChildren(parameter.TaxYear, parameter.Children, startDates, endDates, startDate.Date, endDateEndOfEducation);
            }

            // Set family phases
            var startDatesFamilyPhases = startDates.Distinct().OrderBy(n => n.Date).ToList();
            var endDatesFamilyPhases = endDates.Distinct().OrderBy(n => n.Date).ToList();
            // Start and end dates are collected independently from every person, so a change date
            // seen from only one side leaves the counts unequal and no consistent pairing exists.
            if (startDatesFamilyPhases.Count != endDatesFamilyPhases.Count)
            {
                throw new InconsistentDataException("Not equal number of start and end dates of phases.");
            }
            int startEndIndex = 0;
            foreach (var startDateFamilyPhase in startDatesFamilyPhases)
            {
                // Pairs the i-th sorted start date with the i-th sorted end date, so the ranges
                // must come out consecutive and non-overlapping; a single stray start or end date
                // shifts every later pairing.
                var familyPhase = new FamilyPhase(startDateFamilyPhase.Date, endDatesFamilyPhases[startEndIndex].Date) { TaxYear = parameter.TaxYear };
                // Single throws unless exactly one adult phase covers the whole family range, so
                // each adult's phases must neither overlap nor leave gaps inside it.
                familyPhase.PhaseLeading = PhaseAdultMapper.ToPhaseAdult(parameter.PhasesAdultLeading.Single(GetAdultPhasePredicate(startDateFamilyPhase.Date, endDatesFamilyPhases[startEndIndex].Date)));
                familyPhase.PhaseSecond = PhaseAdultMapper.ToPhaseAdult(parameter.PhasesAdultSecond.Single(GetAdultPhasePredicate(startDateFamilyPhase.Date, endDatesFamilyPhases[startEndIndex].Date)));
                if (hasChildrenWithPhases)
                {
                    familyPhase.Children = new List<Child>();
                    foreach (var child in parameter.Children)
                    {
                        // SingleOrDefault lets a child be absent from a range (not yet born or
                        // already out), but two overlapping phases of one child covering the range
                        // still throw.
                        var childPhase = child.Phases?.SingleOrDefault(GetChildPhasePredicate(startDateFamilyPhase.Date, endDatesFamilyPhases[startEndIndex].Date));
                        if (childPhase != null)
                        {
                            familyPhase.Children.Add(ChildMapper.MapChild(childPhase, child));
                        }
                    }
                }
                familyPhases.Add(familyPhase);
                startEndIndex++;
            }
            return familyPhases;
        }

        /// <summary>
        /// Returns a predicate matching an adult phase which starts on or before the given date and ends on or after the compare date (or is open ended).
        /// </summary>
        /// <param name="date">Latest start date of the phase</param>
        /// <param name="compareDate">Earliest end date of the phase</param>
        /// <returns>The predicate</returns>
        private static Func<PhaseAdultDto, bool> GetAdultPhasePredicate(DateTime date, DateTime compareDate)
        {
            // A phase qualifies only if it spans the whole range from date to compareDate; a null
            // end date means it has no end.
            return p => p.StartDate.Date <= date.Date && (p.EndDate == null || (p.EndDate != null && p.EndDate.Value.Date >= compareDate.Date));
        }

        /// <summary>
        /// Returns a predicate matching a child phase which starts on or before the given date and ends on or after the compare date (or is open ended).
        /// </summary>
        /// <param name="date">Latest start date of the phase</param>
        /// <param name="compareDate">Earliest end date of the phase</param>
        /// <returns>The predicate</returns>
        private static Func<PhaseChildDto, bool> GetChildPhasePredicate(DateTime date, DateTime compareDate)
        {
            return p => p.StartDate.Date <= date.Date && (p.EndDate == null || (p.EndDate != null && p.EndDate.Value.Date >= compareDate.Date));
        }

        /// <summary>
        /// Determines multiple start and end dates within a single person's phase in the parameter's tax year.
        /// </summary>
        /// <param name="taxYear">Phases are determined for this tax year</param>
        /// <param name="startDate">The person's phase start date</param>
        /// <param name="endDate">The person's phase end date</param>
        /// <param name="familyPhasesStartDates">Start dates of phases to consider in further calculations may be added to this list</param>
        /// <param name="familyPhasesEndDates">End dates of phases to consider in further calculations may be added to this list</param>
        /// <param name="startDateEduKeeper">Earliest start date of the family phases in the tax year</param>
        /// <param name="endDateEduKeeper">Latest end date of the family phases in the tax year, if any</param>
        private void DetermineStartAndEndOfPhaseInActualTaxYear(int taxYear, DateTime startDate, DateTime? endDate, List<DateTime> familyPhasesStartDates, List<DateTime> familyPhasesEndDates, DateTime startDateEduKeeper, DateTime? endDateEduKeeper)
        {
            bool isSameYear = startDate.Year == taxYear;
            bool isSameYearEnd = endDate.HasValue && endDate.Value.Year == taxYear;

            // Without an end of the window, any change on or after the window start counts; with
            // one, changes after the window end are dropped so that they cannot create unpaired
            // dates.
            if (!endDateEduKeeper.HasValue)
            {
                // Only changes within the tax year become boundaries; phases from other years are
                // already covered by the 1 January and 31 December dates.
                if (isSameYear)
                {
                    if (startDate.Date >= startDateEduKeeper.Date)
                    {
                        familyPhasesStartDates.Add(startDate.Date);
                    }
                }
                if (isSameYearEnd)
                {
                    // Comparing a null end date yields false, but isSameYearEnd already ensures a
                    // value here.
                    if (endDate?.Date >= startDateEduKeeper.Date)
                    {
                        familyPhasesEndDates.Add(endDate.Value.Date);
                    }
                }
            }
            else
            {
                if (isSameYear)
                {
                    if (startDate.Date >= startDateEduKeeper.Date && startDate.Date <= endDateEduKeeper.Value.Date)
                    {
                        familyPhasesStartDates.Add(startDate.Date);
                    }
                }
                if (isSameYearEnd)
                {
                    if (endDate?.Date >= startDateEduKeeper.Date && endDate?.Date <= endDateEduKeeper.Value.Date)
                    {
                        familyPhasesEndDates.Add(endDate.Value.Date);
                    }
                }
            }
        }

        /// <summary>
        /// Calculate tax year specific family phases in which there are changes in entitlement (e.g. child-allowances)).
        /// </summary>
        /// <param name="taxYear">Phases are determined for this tax year</param>
        /// <param name="children">Specification of children</param>
        /// <param name="familyPhasesStartDates">Start dates of phases to consider in further calculations</param>
        /// <param name="familyPhasesEndDates">End dates of phases to consider in further calculations</param>
        /// <param name="startDateEduKeeper">Earliest start date of the family phases in the tax year</param>
        /// <param name="endDateEduKeeper">Latest end date of the family phases in the tax year, if any</param>
        private void CalculateSubPhasesByChildren(int taxYear, List<ChildDto> children, List<DateTime> familyPhasesStartDates, List<DateTime> familyPhasesEndDates, DateTime startDateEduKeeper, DateTime? endDateEduKeeper)
        {
            foreach (var child in children)
            {
                var (taxRelevantDateOfMajority, taxRelevantDateOfEndOfEducation) = VelbeVik.Calculations.Common.HelperMethods.GetTaxRelevantDatesOfChildCausedByMajorityOrEndOfEducation(child.DateOfBirth.Date, child.EducationUntilAge);
                // The end-of-education date is passed as a start date and the majority date as an
                // end date, so the child's change in entitlement splits the family phases there;
                // each is kept only when it falls in the tax year and inside the family window.
                DetermineStartAndEndOfPhaseInActualTaxYear(taxYear, taxRelevantDateOfEndOfEducation.Date, taxRelevantDateOfMajority.Date, familyPhasesStartDates, familyPhasesEndDates, startDateEduKeeper, endDateEduKeeper?.Date);
            }
        }

        #endregion
    }
}
