namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift
{
    using System;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das InheritanceGiftTaxableValueResult hält die Resultatewerte der Rechnung "Steuerbarer Wert Erbschafts- und Schenkungsteuer" fest.
    /// </summary>
    [Serializable]
    public class InheritanceGiftTaxableValueResult
    {
        /// <summary>
        /// Gets or sets Id des steuerbare Wert .
        /// </summary>
        [ExportableValuePrimaryKey]
        public int TaxableValueId { get; set; }

        /// <summary>
        /// Gets or sets Vermögenswert.
        /// </summary>
        [ExportableValue("inheritedAmount")]
        public decimal InheritedAmount { get; set; }

        /// <summary>
        /// Gets or sets Freibetrag.
        /// </summary>
        [ExportableValue("allowance")]
        public decimal Allowance { get; set; }

        /// <summary>
        /// Gets or sets Steuerbarer Wert.
        /// </summary>
        [ExportableValue("taxableValue")]
        public decimal TaxableValue { get; set; }

        /// <summary>
        /// Gets or sets Steuersatzdefinierender Wert.
        /// </summary>
        [ExportableValue("ratedefiningValue")]
        public decimal RatedefiningValue { get; set; }

        /// <summary>
        /// Gets or sets if ein Freibetrag anzuwenden ist oder nicht.
        /// Wenn ein Freibetrag anzuwenden ist oder nicht.
        /// </summary>
        [ExportableValue("isAllowance")]
        public bool IsAllowance { get; set; }

        /// <summary>
        /// Gets or sets Steuer nach Steuern.
        /// </summary>
        [ExportableValue("netAmountAfterTaxes")]
        public decimal NetAmountAfterTaxes { get; set; }
    }
}
