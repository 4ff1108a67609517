/*
 * Orders saving contributions by the age from which they apply; a contribution marked as a special
 * rate after regular retirement takes the retirement age computed for the analysis year as its
 * sort key, so it sorts among the others by that age.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic
{
    using System.Collections.Generic;

    using BusinessObjects;
    using BusinessObjects.Provision.Lob;

    using Providence.Calculation.Logic;

    /// <summary>
    /// Implements a sorter for <see cref="SavingContribution"/>.
    /// </summary>
    public class SavingContributionComparer : IComparer<SavingContribution>
    {
        private readonly int m_YearOfAnalysis;

        /// <summary>
        /// Initializes a new instance of the <see cref="SavingContributionComparer"  /> class.
        /// </summary>
        public SavingContributionComparer(int yearOfAnalysis)
        {
            this.m_YearOfAnalysis = yearOfAnalysis;
        }

        /// <summary>
        /// <see cref="IComparer{SavingContribution}"/>
        /// </summary>
        public int Compare(SavingContribution x, SavingContribution y)
        {
            var xAge = this.Get(x);
            var yAge = this.Get(y);

            return xAge.CompareTo(yAge);
        }

        private int Get(SavingContribution x)
        {
            if (!x.IsSpecialRateAfterRegularRetirement)
            {
                // A missing start age counts as 0, so that contribution sorts before any with a
                // positive start age.
                return x.From ?? 0;
            }

            // The analysis year is passed as both year arguments with a fixed male gender, so
            // every special-rate contribution gets the same key.
            return RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(GenderType.Male, this.m_YearOfAnalysis, this.m_YearOfAnalysis, false);
        }
    }
}
