namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;
    using System.Collections.ObjectModel;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das InheritanceGiftTaxPayerResult hält die Resultatewerte der Rechnung "Erbschafts- und Schenkungsteuer" für einen Steuerpflichtigen fest.
    /// </summary>
    [Serializable]
    public class InheritanceGiftTaxPayerResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InheritanceGiftTaxPayerResult"/> class.
        /// </summary>
        public InheritanceGiftTaxPayerResult()
        {
            // Created here so domicile results can be added directly after construction. The
            // exported "domiciles" list starts empty rather than null. The public setter still
            // allows the collection to be replaced.
            this.DomicileResults = new Collection<InheritanceGiftDomicileResult>();
        }

        /// <summary>
        /// Gets or sets der Id des <see cref="InheritanceGiftTaxPayerResult"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int TaxPayerId { get; set; }

        /// <summary>
        /// Gets or sets total Betrag des Steuerpflichtigen.
        /// </summary>
        [ExportableValue("taxpayerTotal")]
        public decimal TaxPayerTotal { get; set; }

        /// <summary>
        /// Gets or sets Steuer nach Steuern.
        /// </summary>
        [ExportableValue("netAmountAfterTaxes")]
        public decimal NetAmountAfterTaxes { get; set; }

        /// <summary>
        /// Gets or sets die Steuerdomiziliresultate des <see cref="InheritanceGiftTaxPayerResult"/>.
        /// </summary>
        [ExportableChildList("domiciles", "domicile")]
        public Collection<InheritanceGiftDomicileResult> DomicileResults { get; set; }
    }
}
