/*
 * Bundles first-pillar results for both partners: a FirstPillar per person, yearly educational
 * credit rows, relevant incomes today and at retirement, and missing contribution years.
 */
#region Using Directives

using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.DetailCalculations.FirstPillar
{
    public class ProvisionFirstPillarResult
    {
        #region public properties

        /// <summary>
        /// The full namespace is written out because inside this namespace the bare name
        /// FirstPillar would resolve to the namespace itself, not the class.
        /// </summary>
        public LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.FirstPillar FirstPillarLeading { get; set; }

        public LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.FirstPillar FirstPillarSecond { get; set; }

        /// <summary>
        /// These collections have no initializer and stay null until assigned.
        /// </summary>
        public Collection<IndividualAccontEntryResult> IndividualAccountEducationalCreditsLeading { get; set; }

        public Collection<IndividualAccontEntryResult> IndividualAccountEducationalCreditsSecond { get; set; }

        public decimal? RelevantIncomeTodayLeading { get; set; }

        public decimal? RelevantIncomeTodaySecond { get; set; }

        public decimal? RelevantIncomeRetirementLeading { get; set; }

        public decimal? RelevantIncomeRetirementSecond { get; set; }

        public int? MissingYearsLeading { get; set; }

        public int? MissingYearsSecond { get; set; }

        #endregion
    }
}
