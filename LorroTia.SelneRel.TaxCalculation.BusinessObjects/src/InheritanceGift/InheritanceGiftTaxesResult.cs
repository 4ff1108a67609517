namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das InheritanceGiftTaxesResult hält die Resultatewerte der Rechnung "Steuern InheritanceGift" fest.
    /// </summary>
    [Serializable]
    public class InheritanceGiftTaxesResult
    {
        /// <summary>
        /// Gets or sets total Steuerbetrag für Erbschafts- und Schenkungssteuer.
        /// </summary>
        [ExportableValue("totalTaxes")]
        public decimal TotalTaxes { get; set; }

        /// <summary>
        /// Gets or sets total Erbschafts- und Schenkungssteuerbetrag.
        /// </summary>
        [ExportableValue("totalInheritanceTaxes")]
        public decimal TotalInheritanceTaxes { get; set; }

        /// <summary>
        /// Gets or sets total Erbschafts- und Schenkungssteuersatz der auf der gesamten Erbschafts- und Schenkungssteuer angewendet wird.
        /// </summary>
        [ExportableValue("totalInheritanceRates")]
        public decimal TotalInheritanceRates { get; set; }

        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungssteuer kantonal.
        /// </summary>
        [ExportableValue("inheritanceTaxCanton")]
        public decimal InheritanceTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungssteuer satz kantonal.
        /// </summary>
        [ExportableValue("inheritanceRateCanton")]
        public decimal InheritanceRateCanton { get; set; }

        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungssteuer kommunal.
        /// </summary>
        [ExportableValue("inheritanceTaxMunicipality")]
        public decimal InheritanceTaxMunicipality { get; set; }

        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungssteuer satz kommunal.
        /// </summary>
        [ExportableValue("inheritanceRateMunicipality")]
        public decimal InheritanceRateMunicipality { get; set; }

        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungssteuer.
        /// </summary>
        [ExportableValue("successionTax")]
        public decimal SuccessionTax { get; set; }

        /// <summary>
        /// Gets or sets Abgabesatz auf den Erbschafts- und Schenkungssteuer.
        /// </summary>
        [ExportableValue("successionRate")]
        public decimal SuccessionRate { get; set; }

        /// <summary>
        /// Gets or sets Einheitssatz der Kantonssteuer.
        /// </summary>
        [ExportableValue("cantonUnitaryTax")]
        public decimal CantonUnitaryTax { get; set; }

        /// <summary>
        /// Gets or sets Befreiung.
        /// </summary>
        [ExportableValue("exemption")]
        public decimal Exemption { get; set; }

        /// <summary>
        /// Gets or sets Grenzsteuersatz.
        /// </summary>
        [ExportableValue("marginalTaxRate")]
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Gemeindesteuer gegeben wird oder nicht.
        /// </summary>
        [ExportableValue("municipalityTaxImplemented")]
        public bool MunicipalityTaxImplemented { get; set; }

        /// <summary>
        /// Gets or sets Steuerdifferenz.
        /// </summary>
        [ExportableValue("taxDifference")]
        public decimal TaxDifference { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is Kapital? (Vorsorgekapital ohne Leibrente) oder nicht.
        /// </summary>
        public bool IsCapital { get; set; }

        /// <summary>
        /// Gets or sets Steuer nach Steuern.
        /// </summary>
        public decimal NetAmount { get; set; }
    }
}
