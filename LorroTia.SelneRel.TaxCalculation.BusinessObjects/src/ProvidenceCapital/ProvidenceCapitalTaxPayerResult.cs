/*
 * Holds one taxpayer's capital tax result across domiciles, with denomination and gender for the
 * leading and second person and an overall total. It is marked for export with the taxpayer id as
 * primary key, and each domicile result is exported as an entry of a "domiciles" list.
 */
using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    [Serializable]
    public class ProvidenceCapitalTaxPayerResult
    {
        /// <summary>
        /// The domicile list starts empty; its setter is public, so it can also be replaced.
        /// </summary>
        public ProvidenceCapitalTaxPayerResult()
        {
            CapitalDomicileResults = new Collection<ProvidenceCapitalDomicileResult>();
        }

        [ExportableValuePrimaryKey]
        public int TaxPayerId { get; set; }

        [ExportableChildList("domiciles", "domicile")]
        public Collection<ProvidenceCapitalDomicileResult> CapitalDomicileResults { get; set; }

        /// <summary>
        /// Denomination and gender are stored per person, each with its own type code key for
        /// export.
        /// </summary>
        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading { get; set; }

        [ExportableValue("denominationSecond", ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond { get; set; }

        [ExportableValue("genderLeading", ExportableEnumKey = "genderLeadingTypeCode")]
        public GenderType GenderLeading { get; set; }

        [ExportableValue("genderSecond", ExportableEnumKey = "genderSecondTypeCode")]
        public GenderType GenderSecond { get; set; }

        [ExportableValue("taxpayerTotal")]
        public decimal TaxPayerTotal { get; set; }
    }
}
