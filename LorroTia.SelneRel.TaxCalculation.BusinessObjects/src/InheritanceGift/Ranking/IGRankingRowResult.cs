namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking
{
    using System;

    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteparameter.
    /// </summary>
    [Serializable]
    public class IGRankingRowResult : RankingRowResult
    {
        /// <summary>
        /// Gets or sets Erbschafts- und Schenkungsteuerbetrag.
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
        /// Gets or sets Einheitssatz der Kantonssteuer.
        /// </summary>
        [ExportableValue("cantonUnitaryTax")]
        public decimal CantonUnitaryTax { get; set; }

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
        public bool MunicipalityTaxImplemented { get; set; }

        /// <summary>
        /// Gets or sets Steuersumme nach Steuern.
        /// </summary>
        [ExportableValue("netAmount")]
        public decimal NetTaxableAmount { get; set; }

        /// <summary>
        /// Gets or sets der durchschnittliche Steuersatz.
        /// </summary>
        public decimal AverageTaxRate { get; set; }

        /// <summary>
        /// Gets or sets total Grundstueckgewinnsteuern und Handaenderungssteuern.
        /// </summary>
        public decimal TotalTransferTax { get; set; }

        /// <summary>
        /// Gets or sets total Steuersatz von Grundstueckgewinnsteuer und Handaenderungssteuer.
        /// </summary>
        public decimal TotalTransferTaxRate { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksgewinnsteuer und Handaenderungssteuer kantonal.
        /// </summary>
        public decimal TransferTaxCanton { get; set; }

        /// <summary>
        /// Gets or sets Grundstuecksgewinnsteuer und Handaenderungssteuer kommunal.
        /// </summary>
        public decimal TransferTaxMunicipality { get; set; }
    }
}
