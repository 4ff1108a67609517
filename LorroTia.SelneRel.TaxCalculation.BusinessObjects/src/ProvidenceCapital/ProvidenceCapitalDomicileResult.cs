/*
 * Gathers the capital tax result for one domicile: household data such as children and tariffs,
 * the persons' ages, the taxable values, each person's payments and the taxes for leading, second
 * and total. It is serializable and marked for export, with the domicile id as its primary key,
 * and it nests a taxable value object, two payment lists and three tax objects as export children.
 * Enum properties name a second key for their type code besides the value key.
 */
using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    [Serializable]
    public class ProvidenceCapitalDomicileResult
    {
        /// <summary>
        /// Both payment lists start empty so callers can add to them at once; the tax and taxable
        /// value objects stay null until set.
        /// </summary>
        public ProvidenceCapitalDomicileResult()
        {
            PaymentLeadingResults = new Collection<ProvidenceCapitalPaymentResult>();
            PaymentSecondResults = new Collection<ProvidenceCapitalPaymentResult>();
        }

        [ExportableValuePrimaryKey]
        public int DomicileId { get; set; }

        [ExportableValue("childrenCount")]
        public int ChildrenCount { get; set; }

        /// <summary>
        /// Enum values carry a separate type code key next to the value key.
        /// </summary>
        [ExportableValue("childrenResponsibility", ExportableEnumKey = "childrenResponsibilityTypeCode")]
        public ChildrenResponsibilityType ChildrenResponsibility { get; set; }

        [ExportableValue("tariff", ExportableEnumKey = "tariffTypeCode")]
        public TariffType Tariff { get; set; }

        [ExportableValue("tariffFederation", ExportableEnumKey = "tariffFederationTypeCode")]
        public TariffType TariffFederation { get; set; }

        [ExportableValue("isAgeAndGenderRelevant")]
        public bool IsAgeAndGenderRelevant { get; set; }

        [ExportableValue("ageLeading")]
        public int AgeLeading { get; set; }

        [ExportableValue("ageSecond")]
        public int AgeSecond { get; set; }

        /// <summary>
        /// Exported as a child object; the extra name is used for the Excel export.
        /// </summary>
        [ExportableChildObject("taxableValue", ExcelExportName = "taxableValues")]
        public CapitalTaxableValueResult TaxableValueResult { get; set; }

        /// <summary>
        /// Each payment list is exported under its own list name, with "payment" as the name of
        /// each entry.
        /// </summary>
        [ExportableChildList("paymentsLeading", "payment")]
        public Collection<ProvidenceCapitalPaymentResult> PaymentLeadingResults { get; set; }

        [ExportableChildList("paymentsSecond", "payment")]
        public Collection<ProvidenceCapitalPaymentResult> PaymentSecondResults { get; set; }

        [ExportableChildObject("taxesLeading")]
        public ProvidenceCapitalTaxesResult TaxesLeadingResult { get; set; }

        [ExportableChildObject("taxesSecond")]
        public ProvidenceCapitalTaxesResult TaxesSecondResult { get; set; }

        [ExportableChildObject("taxesTotal")]
        public ProvidenceCapitalTaxesResult TaxesTotalResult { get; set; }
    }
}
