/*
 * A serializable result for one taxpayer in a real estate sale. It holds the leading denomination,
 * one result per domicile and the taxpayer's total.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleTaxPayerResult
    {
        /// <summary>
        /// Creates an empty domicile list, so a new instance can be filled straight away. The
        /// public setter can still replace the list, including with null.
        /// </summary>
        public RealestateSaleTaxPayerResult()
        {
            DomicileResults = new Collection<RealestateSaleDomicileResult>();
        }

        [ExportableValuePrimaryKey()]
        public int TaxPayerId { get; set; }
        /// <summary>
        /// Exported under the key denominationLeading. The ExportableEnumKey names a second key,
        /// denominationLeadingTypeCode, for the enum value.
        /// </summary>
        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading { get; set; }
        [ExportableChildList("domiciles", "domicile")]
        public Collection<RealestateSaleDomicileResult> DomicileResults { get; set; }
        [ExportableValue("taxpayerTotal")]
        public decimal TaxPayerTotal { get; set; }
    }
}
