using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Providence.Calculation.Logic.Logic;
using Providence.Calculation.Data;

namespace Providence.Calculation.Logic.Helper
{
    public static class ChildrenHelper
    {
        /// <summary>
        /// Gets the latest ChildrenOf end date.
        /// </summary>
        /// <param name="children">The children.</param>
        /// <param name="leading">If set to <c>true</c> [leading].</param>
        /// <param name="year">The year.</param>
        /// <param name="proceedAtDeath">if set to <c>true</c> [proceed at death].</param>
        /// <returns>
        /// The latest end date or null
        /// </returns>
        internal static DateTime? GetLatestChildBenefitEndDate(this ICollection<Child> children, bool leading, int year, bool proceedAtDeath = false)
        {
            // get children of partner
            var children1 = children.ChildrenOf(leading);

            // if there are no children of partner return null
            if (children1 is null || !children1.Any())
            {
                // No children for this parent means there is no end date at all, rather than a
                // default date.
                return null;
            }

            // get latest child of partner and return the end date or null
            var latestChild = children1.Max(x=> GetChildBenefitEndDateLimited(x, proceedAtDeath, year));
            // The latest limited end date is passed through GetBenefitEndDate a second time here.
            return AgeLogic.GetBenefitEndDate(latestChild);
        }

        /// <summary>
        /// Gets the end date.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="year">The year.</param>
        /// <returns>The end date</returns>
        internal static DateTime GetChildBenefitEndDate(this Child child, int year)
        {
            return GetChildBenefitEndDateLimited(child, false, year);
        }

        /// <summary>
        /// Gets the end date of the pension for the child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="year">The year of the pension calculation</param>
        /// <returns>
        /// The end date of the pension for the child
        /// </returns>
        internal static DateTime GetStandardChildBenefitEndDate(this Child child, int year)
        {            
            return (child.DateOfBirth.AddYears(ProvidenceDataProvider.Instance.GetOasiChildrenPensionStandardEndAge(year))).GetBenefitEndDate();
        }

        /// <summary>
        /// Gets the end date of the pension for the child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="proceedAtDeath">if set to <c>true</c> [proceed at death].</param>
        /// <param name="year">The year of the pension calculation</param>
        /// <returns>
        /// The end date of the pension for the child
        /// </returns>
        internal static DateTime GetChildBenefitEndDateLimited(this Child child, bool proceedAtDeath, int year)
        {
            var childEndAge = ProvidenceDataProvider.Instance.GetOasiChildrenPensionStandardEndAge(year);
            // EducationUntilAge can only extend the standard end age, never shorten it; a null
            // value leaves the standard age in place.
            var childEducationEndAge = Math.Max(childEndAge, child.EducationUntilAge ?? childEndAge);
            // correct/overrule age if death situation
            if (!proceedAtDeath)
            {
                // Outside a death situation the education age is capped at the maximal end age;
                // with proceedAtDeath the education age stays uncapped.
                childEducationEndAge = Math.Min(childEducationEndAge, ProvidenceDataProvider.Instance.GetOasiChildrenPensionMaximalEndAge(year));
            }

            var childEndDate = child.DateOfBirth.AddYears(childEducationEndAge).GetBenefitEndDate();
            return childEndDate;
        }

        /// <summary>
        /// Gets the education date for each period..
        /// </summary>        
        /// <param name="children">The children.</param>
        /// <param name="periodStartDate">The period start date.</param>
        /// <param name="periodEndDate">The period end date.</param>
        /// <param name="yearOfAnalysis"></param>
        /// <returns>
        /// A a dictionary of dates with an integer value resembling the amount of children in education in that period
        /// </returns>
        public static Dictionary<PeriodBase, int> GetChildrenCountInEducationPerPeriod(this IList<Child> children, DateTime periodStartDate,
            DateTime periodEndDate, int yearOfAnalysis)
        {
            var listOfDates = new List<DateTime>();

            Dictionary<PeriodBase, int> periodsPerCount = new Dictionary<PeriodBase, int>();

            foreach (var child in children)
            {
                // GetChildBenefitEndDate uses the capped education age, never the death variant.
                var endDate = GetChildBenefitEndDate(child, yearOfAnalysis);
                listOfDates.Add(endDate);
            }
                      
            var sortedDates = listOfDates.OrderBy(a => a);

            var previousDate = DateTime.MinValue;


            // A start date that is not the first of a month is moved via GetBenefitStartDate; a
            // start on day 1 is kept as is.
            periodStartDate = periodStartDate.Day == 1 ? periodStartDate : AgeLogic.GetBenefitStartDate(periodStartDate);

            // Only end dates after the period start open a period, so children whose benefit has
            // already ended are never counted as their own period.
            foreach (var date in sortedDates.Where(x => x > periodStartDate))
            {
                // Children sharing the same end date produce a single period; the duplicates are
                // skipped so the dictionary gets no repeated end.
                if (previousDate != date)
                {
                    previousDate = date;
                }
                else
                {
                    continue;
                }
                // The count covers every child whose end date is on or after this period's end,
                // including children ending in this same period. For example, end dates of June,
                // June and August give a count of 3 up to June and 1 up to August.
                var count = sortedDates.Count(a => date <= a);

                PeriodBase period = new PeriodBase()
                {
                    PeriodStart = periodStartDate,
                    PeriodEnd = date
                };


                periodsPerCount.Add(period, count);

                // The next period starts the day after this one ends, so periods never overlap.
                periodStartDate = date.AddDays(1);

                // Once a child's end date reaches the requested period end, the last period is cut
                // to periodEndDate and no later periods are produced.
                if (periodEndDate <= date)
                {
                    period.PeriodEnd = periodEndDate;
                    break;
                }
            }

            return periodsPerCount;
        }

        /// <summary>
        /// Gets the most likely age of the youngest child.
        /// </summary>
        /// <param name="children">The children.</param>
        /// <param name="date">The date or moment to calculate with</param>
        /// <param name="leading">if set to <c>true</c> [leading].</param>
        /// <returns>
        /// 0 or the age of the youngest child
        /// </returns>
        internal static int GetAgeOfLatestChild(this ICollection<Child> children, DateTime date, bool leading)
        {
            var youngestChild = GetLatestChild(children, leading);
            // With no child for this parent, the age is reported as 0.
            return youngestChild != null ? AgeLogic.GetAge(date, youngestChild.DateOfBirth) : 0;
        }

        /// <summary>
        /// Gets the youngest child.
        /// </summary>
        /// <param name="children">The children.</param>
        /// <param name="leading">if set to <c>true</c> [leading].</param>
        /// <returns>
        /// null or a child
        /// </returns>
        internal static Child GetLatestChild(this ICollection<Child> children, bool leading)
        {
            var possibleChildren = children.ChildrenOf(leading);

            // The latest date of birth is the youngest child; an empty list gives null.
            return possibleChildren.OrderByDescending(x => x.DateOfBirth).FirstOrDefault();
        }

        /// <summary>
        /// Gets the childern of.
        /// </summary>
        /// <param name="children"></param>
        /// <param name="leading">If true, only the children of the leading parent are used; if false, only the children of the non leading parent are used</param>
        /// <returns></returns>
        public static List<Child> ChildrenOf(this IEnumerable<Child> children, bool leading)
        {
            if (children is null || !children.Any())
            {
                return new List<Child>();
            }

            // The leading flag selects exactly one parent's children; a child of both parents
            // appears in either list.
            return children.Where(x => (leading && x.IsChildOfLeading)
                                       || (!leading && x.IsChildOfSecond)).ToList();
        }

        /// <summary>
        /// Gets the count of children with an age above the given parameter
        /// </summary>
        /// <param name="possibleChildren"></param>
        /// <param name="leadingPensioner"></param>
        /// <param name="elapsingDate"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        internal static (int benefitChildrenCount, int creditChildrenCount) CountChildrenByResponsibility(this ICollection<Child> possibleChildren, bool leadingPensioner, DateTime elapsingDate, int year)
        {
            // Only children whose benefit has not ended by elapsingDate are counted. A null
            // collection makes the null-conditional yield null, which turns into 0 below.
            int? benefitChildrenCount = possibleChildren?.Where(x => leadingPensioner ? x.ParentLeadingPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Full : x.ParentSecondPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Full)
                .Where(x => x.GetChildBenefitEndDate(year) >= elapsingDate).ToList().Count;

            // Responsibility No is counted separately from Yes; other responsibility values fall
            // into neither count.
            int? creditChildrenCount = possibleChildren?.Where(x => leadingPensioner ? x.ParentLeadingPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.None : x.ParentSecondPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.None)
                .Where(x => x.GetChildBenefitEndDate(year) >= elapsingDate).ToList().Count;
            return (benefitChildrenCount.GetValueOrDefault(), creditChildrenCount.GetValueOrDefault());
        }
    }
}
