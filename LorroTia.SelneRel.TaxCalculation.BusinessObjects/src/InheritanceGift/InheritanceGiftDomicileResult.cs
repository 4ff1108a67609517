namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;

    /// <summary>
    /// Das InheritanceGiftDomicileResult hält die Resultatewerte der Rechnung "Erbschafts- und Schenkungsteuer" für ein Steuerdomizil fest.
    /// </summary>
    [Serializable]
    public class InheritanceGiftDomicileResult
    {
        /// <summary>
        /// Gets or sets Domicile Id.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int DomicileId { get; set; }

        /// <summary>
        /// Gets or sets Kanton.
        /// </summary>
        [ExportableValue("cantonRealEstate", ExportableEnumKey = "cantonRealEstateTypeCode")]
        public CantonType Canton { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde.
        /// </summary>
        [ExportableValue("municipalityRealEstate")]
        public string Municipality { get; set; }

        /// <summary>
        /// Gets or sets Steuerbarer Wert.
        /// </summary>
        [ExportableChildObject("taxableValues")]
        public InheritanceGiftTaxableValueResult TaxableValueResult { get; set; }

        /// <summary>
        /// Gets or sets Steuern.
        /// </summary>
        [ExportableChildObject("inheritanceGiftTaxes")]
        public InheritanceGiftTaxesResult InheritanceGiftTaxes { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksteuer.
        /// </summary>
        [ExportableChildObject("realestateTransferTaxes")]
        public RealestateSaleTransferTaxesResult RealestateTransferTaxes { get; set; }

        /// <summary>
        /// Gets or sets total Steuer.
        /// </summary>
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }
    }
}
