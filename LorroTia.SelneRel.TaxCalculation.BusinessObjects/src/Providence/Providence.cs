/*
 * Holds one person's provision data: funding-gap types and until-age limits per event, yearly
 * needs per event, and the first, second and third pillar data.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Providence
    {
        #region constructor
        public Providence()
        {
            // All three pillars are created up front, but their setters are public, so a caller
            // may still swap or clear them.
            this.FirstPillar = new FirstPillar();
            this.SecondPillar = new SecondPillar();
            this.ThirdPillar = new ThirdPillar();
        }
        #endregion

        #region public properties

        public FundingGapType FundingGapTypeRetirement { get; set; }

        public FundingGapType FundingGapTypeDisability { get; set; }

        public FundingGapType FundingGapTypeDeath { get; set; }

        /// <summary>
        /// Until-age limits are plain ints, so an unset limit reads as 0.
        /// </summary>
        public int FundingGapRetirementUntilAge { get; set; }

        public int FundingGapDisabilityUntilAge { get; set; }

        public int FundingGapRetirementUntilAgeSpouse { get; set; }

        public int FundingGapDisabilityUntilAgeSpouse { get; set; }

        public int FundingGapDeathUntilAgeSpouse { get; set; }

        /// <summary>
        /// Need lists are get-only with initializers: they always exist and can be filled but not
        /// replaced; entries carry a Year, though nothing here stops duplicate years.
        /// </summary>
        public Collection<Need> YearlyNeedRetirement { get;  } = new Collection<Need>();

        public Collection<Need> YearlyNeedDeath { get;  } = new Collection<Need>();

        public Collection<Need> YearlyNeedDisability { get;  } = new Collection<Need>();
        public Collection<Need> YearlyNeedDisabilityShortTerm { get;  } = new Collection<Need>();

        public FirstPillar FirstPillar { get; set; }

        public SecondPillar SecondPillar { get; set; }

        public ThirdPillar ThirdPillar { get; set; }

        #endregion
    }
}
