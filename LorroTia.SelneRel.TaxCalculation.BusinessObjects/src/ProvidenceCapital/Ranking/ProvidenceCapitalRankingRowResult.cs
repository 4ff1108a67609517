/*
 * Holds one ranking row for capital taxes: the federal tax, the cantonal, municipal and parish
 * parts with their sum, the rate-defining cantonal value and the net capital. It adds these to the
 * shared ranking row, and several property names differ from their export keys.
 */
using System;

using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking
{
    [Serializable]
    public class ProvidenceCapitalRankingRowResult : RankingRowResult
    {
        [ExportableValue("federalTax")]
        public decimal TaxFederation { get; set; }

        [ExportableValue("cantonMunicipalityParishTotalTaxes")]
        public decimal TaxTotalCantonMunicipalityParish { get; set; }

        [ExportableValue("cantonTax")]
        public decimal TaxCanton { get; set; }

        /// <summary>
        /// Exported as "municipalityTax" although the property is named TaxCantonMunicipality; the
        /// parish properties below follow the same pattern.
        /// </summary>
        [ExportableValue("municipalityTax")]
        public decimal TaxCantonMunicipality { get; set; }

        [ExportableValue("parishTotalTaxes")]
        public decimal TaxCantonParish { get; set; }

        [ExportableValue("parishLeadingTax")]
        public decimal TaxCantonParishLeading { get; set; }

        [ExportableValue("parishSecondTax")]
        public decimal TaxCantonParishSecond { get; set; }

        [ExportableValue("rateDefiningValueCanton")]
        public decimal RateDefiningValueCanton { get; set; }

        [ExportableValue("netCapital")]
        public decimal NetCapital { get; set; }

        /// <summary>
        /// The export key here is "isGenderAndAgeRelevant", while the ranking result uses
        /// "isAgeAndGenderRelevant".
        /// </summary>
        [ExportableValue("isGenderAndAgeRelevant")]
        public bool IsGenderAndAgeRelevant { get; set; }
    }
}
