/*
 * A serializable top-level result of one real estate sale variant. It is marked as
 * IBusinessResultObject and holds a partnership type, one result per taxpayer and the variant
 * total.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    [Serializable]
    public class RealestateSaleVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// Creates an empty taxpayer list, so a new instance can be filled straight away.
        /// </summary>
        public RealestateSaleVariantResult()
        {
            TaxPayerResults = new Collection<RealestateSaleTaxPayerResult>();
        }

        [ExportableValuePrimaryKey()]
        public int Id { get; set; }
        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public RealEstatePartnershipType Partnership { get; set; }
        /// <summary>
        /// Exported as child objects under two keys, taxpayerLeading and taxpayerSecond, instead of
        /// as a plain list.
        /// </summary>
        [ExportableChildObjectResultList("taxpayerLeading", "taxpayerSecond")]
        public Collection<RealestateSaleTaxPayerResult> TaxPayerResults { get; set; }
        [ExportableValue("variantTotal")]
        public decimal VariantTotal { get; set; }
    }
}
