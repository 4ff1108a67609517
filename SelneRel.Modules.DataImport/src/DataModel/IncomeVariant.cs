using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The income and assets variant of the import file: the family and its taxpayers.
    /// </summary>
    [DataModelClass]
    public class IncomeVariant
    {
        public int Year { get; set; }
        public string Description { get; set; }
        public PartnershipType? Partnership { get; set; }
        public Family Family { get; set; }
        public IncomeTaxPayer TaxPayerLeading { get; set; }
        public IncomeTaxPayer TaxPayerSecond { get; set; }
        /// <summary>
        /// The municipality whose domicile the barcode import's VaudTax retriever gives the tax scales.
        /// </summary>
        public string Municipality { get; set; }
    }
}
