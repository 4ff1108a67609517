namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das InheritanceGiftVariantResult hält die Resultatewerte der Rechnung "Erbschafts- und Schenkungsteuer" in einen Steuerperiodenvariant fest.
    /// </summary>
    [Serializable]
    public class InheritanceGiftVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InheritanceGiftVariantResult"/> class.
        /// </summary>
        public InheritanceGiftVariantResult()
        {
            // Created here so taxpayer results can be added without a null check. The exported
            // "taxpayers" list of a fresh variant result starts empty. Because the property has a
            // public setter, code that assigns a new collection takes over this list entirely.
            // Totals such as VariantTotal are separate values and are not derived from this
            // collection in this class.
            this.TaxPayerResults = new Collection<InheritanceGiftTaxPayerResult>();
        }

        /// <summary>
        /// Gets or sets der Primary-Schluessel von <see cref="InheritanceGiftVariantResult"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets total Succession.
        /// </summary>
        [ExportableValue("totalSuccession")]
        public decimal TotalSuccession { get; set; }

        /// <summary>
        /// Gets or sets total der <see cref="InheritanceGiftVariantResult"/>.
        /// </summary>
        [ExportableValue("variantTotal")]
        public decimal VariantTotal { get; set; }

        /// <summary>
        /// Gets or sets die Steuerpflichtigeresultate der <see cref="InheritanceGiftVariantResult"/>.
        /// </summary>
        [ExportableChildList("taxpayers", "taxpayer")]
        public Collection<InheritanceGiftTaxPayerResult> TaxPayerResults { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Gemeindesteuer gegeben wird oder nicht.
        /// </summary>
        [ExportableValue("municipalityTaxImplemented")]
        public bool MunicipalityTaxImplemented { get; set; }
    }
}
