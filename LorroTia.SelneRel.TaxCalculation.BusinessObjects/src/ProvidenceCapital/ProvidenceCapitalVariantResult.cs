/*
 * Holds one capital tax variant: partnership type, the taxpayer results and the variant total. It
 * is exported with the id as primary key, and the taxpayer list is exported under the result names
 * given in the attribute.
 */
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    public class ProvidenceCapitalVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// The taxpayer list starts empty; its setter is public.
        /// </summary>
        public ProvidenceCapitalVariantResult()
        {
            TaxPayerResults = new Collection<ProvidenceCapitalTaxPayerResult>();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership { get; set; }

        /// <summary>
        /// The attribute names two result slots, taxpayerLeading and taxpayerSecond, for this list.
        /// </summary>
        [ExportableChildObjectResultList(new[] { "taxpayerLeading", "taxpayerSecond" })]
        public Collection<ProvidenceCapitalTaxPayerResult> TaxPayerResults { get; set; }

        [ExportableValue("variantTotal")]
        public decimal VariantTotal { get; set; }
    }
}
