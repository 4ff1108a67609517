using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using System;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{
    /// <summary>
    /// Serializable so the block can be handed across the reporting layer; the ExportableValue keys
    /// are the names used on export and must stay stable.
    /// </summary>
    [Serializable]
    public class PCSingleDomicileGraphicData : GraphicData
    {
        /// <summary>
        /// gets or sets the description
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// gets or sets the cantonTax
        /// </summary>
        [ExportableValue("cantonTax")]
        public decimal CantonTax { get; set; }

        /// <summary>
        /// gets or sets the municipalityTax
        /// </summary>
        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// gets or sets the federalTax
        /// </summary>
        [ExportableValue("federalTax")]
        public decimal FederalTax { get; set; }

        /// <summary>
        /// gets or sets the capitalTax
        /// </summary>
        [ExportableValue("capitalTax")]
        public decimal CapitalTax { get; set; }

        /// <summary>
        /// gets or sets the gainAfterTaxes
        /// </summary>
        [ExportableValue("gainAfterTaxes")]
        public decimal GainAfterTaxes { get; set; }

        /// <summary>
        /// gets or sets the parishTax
        /// </summary>
        [ExportableValue("parishTax")]
        public decimal ParishTax { get; set; }
    }
}
