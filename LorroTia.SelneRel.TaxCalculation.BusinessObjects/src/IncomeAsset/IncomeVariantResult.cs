using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Result of a whole calculation variant. It holds the per-taxpayer results and the totals for
    /// the variant.
    /// </summary>
    [Serializable]
    public class IncomeVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="IncomeVariantResult"/> class.
        /// </summary>
        public IncomeVariantResult()
        {
            // The taxpayer list starts empty, so a variant always has an enumerable collection of
            // taxpayer results after construction.
            TaxPayerResults = new Collection<IncomeTaxPayerResult>();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the partnership.
        /// </summary>
        /// <value>
        /// The partnership.
        /// </value>
        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership { get; set; }

        /// <summary>
        /// The export assigns the names "taxpayerLeading" and "taxpayerSecond" to list entries,
        /// which ties the export to the order of the entries. The leading taxpayer must come first.
        /// A list with more than two entries has no name available for the extra entries.
        /// </summary>
        [ExportableChildObjectResultList(new[] { "taxpayerLeading", "taxpayerSecond" })]
        public Collection<IncomeTaxPayerResult> TaxPayerResults { get; set; }

        /// <summary>
        /// The variant totals are stored values. This class never recomputes them from the taxpayer
        /// results, so whoever builds the result must keep them consistent.
        /// </summary>
        [ExportableValue("variantTotal")]
        public decimal VariantTotal { get; set; }

        [ExportableValue("variantTotalCredits")]
        public decimal VariantTotalCredits { get; set; }

        [ExportableValue("variantTotalDueTax")]
        public decimal VariantTotalDueTax { get; set; }
    }
}
