/*
 * Holds one taxpayer's income and asset tax result: totals, credits and due tax, a list of
 * per-domicile results, household details such as denomination, children and tariff, and the two
 * repartition detail objects. Export attributes give each exported value a key string, and
 * TaxPayerId is marked as the primary key.
 */
using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    [Serializable]
    public class IncomeTaxPayerResult
    {
        public IncomeTaxPayerResult()
        {
            // Starts as an empty collection so domicile results can be added without a null check.
            // The setter can still replace it, including with null.
            DomicileResults = new Collection<IncomeDomicileResult>();
        }

        [ExportableValuePrimaryKey]
        public int TaxPayerId { get; set; }

        [ExportableValue("taxpayerTotal")]
        public decimal TaxPayerTotal { get; set; }

        [ExportableValue("taxpayerTotalCredits")]
        public decimal TaxPayerTotalCredits { get; set; }

        [ExportableValue("taxpayerTotalDueTax")]
        public decimal TaxPayerTotalDueTax { get; set; }

        [ExportableChildList("domiciles", "domicile")]
        public Collection<IncomeDomicileResult> DomicileResults { get; set; }

        /// <summary>
        /// ExportableEnumKey gives this enum value a second key string.
        /// </summary>
        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading { get; set; }

        [ExportableValue("denominationSecond", ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond { get; set; }

        [ExportableValue("childrenCount")]
        public int ChildrenCount { get; set; }

        [ExportableValue("childrenHalfCount")]
        public int ChildrenHalfCount { get; set; }

        [ExportableValue("childrenResponsibility", ExportableEnumKey = "responsibilityTypeCode")]
        public ChildrenResponsibilityType ChildrenResponsibility { get; set; }

        [ExportableValue("tariffFederation", ExportableEnumKey = "tariffFederationTypeCode")]
        public TariffType TariffFederation { get; set; }

        /// <summary>
        /// This property and RepartitionIncome have no export attribute, and the constructor does
        /// not create them, so they stay null until assigned.
        /// </summary>
        public IncomeTaxPayerRepartitionAssetsResult RepartitionAssets { get; set; }

        public IncomeTaxPayerRepartitionIncomeResult RepartitionIncome { get; set; }
    }
}
