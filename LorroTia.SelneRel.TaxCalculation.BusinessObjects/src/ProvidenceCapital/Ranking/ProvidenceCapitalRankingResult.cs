/*
 * Holds the outcome of a capital tax ranking, with rows of ProvidenceCapitalRankingRowResult
 * supplied through the generic base class. Next to the rows it carries the payment totals per
 * person, the rate-defining values and the household data behind the ranking. Only the properties
 * marked with an export attribute get an export key; partnership, tax year, children,
 * denominations, taxable values, other payments and tariffs carry none.
 */
using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking
{
    [Serializable]
    public class ProvidenceCapitalRankingResult : RankingResult<ProvidenceCapitalRankingRowResult>
    {
        /// <summary>
        /// Payment totals and rate-defining values are exported; they are plain decimals and
        /// default to zero.
        /// </summary>
        [ExportableValue("totalPaymentsLeading")]
        public decimal TotalPaymentsLeading { get; set; }

        [ExportableValue("totalPaymentsSecond")]
        public decimal TotalPaymentsSecond { get; set; }

        [ExportableValue("rateDefiningFederal")]
        public decimal RateDefiningFederal { get; set; }

        [ExportableValue("rateDefiningCanton")]
        public decimal RateDefiningCanton { get; set; }

        /// <summary>
        /// The household data from here on, apart from ages, genders and the relevance flag, has no
        /// export key.
        /// </summary>
        public PartnershipType Partnership { get; set; }

        public int TaxYear { get; set; }

        public int ChildrenCount { get; set; }

        public DenominationType DenominationLeading { get; set; }

        public DenominationType DenominationSecond { get; set; }

        public decimal TaxableCantonLeading { get; set; }

        public decimal OtherCapitalPaymentsLeading { get; set; }

        public decimal TaxableCantonSecond { get; set; }

        public decimal OtherCapitalPaymentsSecond { get; set; }

        [ExportableValue("ageLeading")]
        public int AgeLeading { get; set; }

        [ExportableValue("ageSecond")]
        public int AgeSecond { get; set; }

        /// <summary>
        /// Gender values carry a separate type code key for export.
        /// </summary>
        [ExportableValue("genderLeading", ExportableEnumKey = "genderLeadingTypeCode")]
        public GenderType GenderLeading { get; set; }

        [ExportableValue("genderSecond", ExportableEnumKey = "genderSecondTypeCode")]
        public GenderType GenderSecond { get; set; }

        public TariffType Tariff { get; set; }

        public TariffType TariffFederation { get; set; }

        [ExportableValue("isAgeAndGenderRelevant")]
        public bool IsAgeAndGenderRelevant { get; set; }
    }
}
