using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents the data of a domicile.
    /// </summary>
    [DataModelClass]
    public class DomicileData
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is a foreign country.
        /// </summary>
        public bool IsForeignCountry { get; set; }
        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        public  CantonType? Canton { get; set; }
        /// <summary>
        /// Gets or sets the municipality.
        /// </summary>
        public string Municipality { get; set; }
        /// <summary>
        /// Gets or sets the zip code.
        /// </summary>
        public int? ZipCode { get; set; }
        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// Gets or sets the church parish of the leading tax payer.
        /// </summary>
        public string ParishLeading { get; set; }
        /// <summary>
        /// Gets or sets the church parish of the second tax payer.
        /// </summary>
        public string ParishSecond { get; set; }
        /// <summary>
        /// Gets or sets the FSO number of the municipality.
        /// </summary>
        public short? MunicipalityFSO { get; set; }
        /// <summary>
        /// Gets or sets the tax scales of the domicile (income and wealth tax, of the canton and of the
        /// municipality), as the barcode import's VaudTax retriever reads them.
        /// </summary>
        public string TaxScaleIncomeTax { get; set; }
        public string TaxScaleWealthTax { get; set; }
        public string TaxScaleIncomeTaxMunicipality { get; set; }
        public string TaxScaleWealthTaxMunicipality { get; set; }
    }
}
