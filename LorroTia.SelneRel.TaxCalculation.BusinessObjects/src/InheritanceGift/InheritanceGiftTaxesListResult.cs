namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;

    /// <summary>
    /// Das InheritanceGiftTaxesListResult hält die Resultatewerte der Rechnung "Steuern InheritanceGift" fest.
    /// Wird verwendet wenn verschiedene Steuerbranches zusammen ausgerechnet werden, um die Gesamtsteuerbetrag für alle Branches zu ermitteln.
    /// </summary>
    [Serializable]
    public class InheritanceGiftTaxesListResult
    {
        /// <summary>
        /// Gets or sets Steuern für Erbschafts- und Schenkungssteuer.
        /// </summary>
        public InheritanceGiftTaxesResult InheritanceGiftTaxes { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksteuern Werte.
        /// </summary>
        public RealestateSaleTransferTaxesResult RealestateSaleTransferTaxes { get; set; }

        /// <summary>
        /// Gets or sets Steuerdifferenz.
        /// </summary>
        public decimal DiffTaxes { get; set; }

        /// <summary>
        /// Gets or sets FSO Nummer.
        /// </summary>
        public int FsoNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is Kapital? (Vorsorgekapital ohne Leibrente) oder nicht.
        /// </summary>
        public bool IsCapital { get; set; }

        /// <summary>
        /// Gets or sets Gemeinde.
        /// </summary>
        public string Municipality { get; set; }

        /// <summary>
        /// Gets or sets Canton.
        /// </summary>
        public CantonType Canton { get; set; }

        /// <summary>
        /// Gets or sets total Steuern Kanton und Gemeinde.
        /// </summary>
        public decimal TotalTaxes { get; set; }

        /// <summary>
        /// Gets or sets total Steuer Kanton.
        /// </summary>
        public decimal TotalTaxesCanton { get; set; }

        /// <summary>
        /// Gets or sets total Steuer Gemeinde.
        /// </summary>
        public decimal TotalTaxesMunicipality { get; set; }
    }
}
