using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Reporting;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting
{
    /// <summary>
    /// Represents the inheritance/gift tax graphic block for single
    /// domicile reporting.
    /// </summary>
    [Serializable]
    public class IGSingleDomicileGraphicData : GraphicData
    {
        #region __ Properties __

        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        /// <value>
        /// The canton.
        /// </value>
        [ExportableValue("canton", ExportableEnumKey = "cantonTypeCode")]
        public CantonType Canton { get; set; }

        /// <summary>
        /// Gets or sets the canton inheritance tax.
        /// </summary>
        /// <value>
        /// The cantonInheritanceTax.
        /// </value>
        [ExportableValue("cantonInheritanceTax")]
        public decimal CantonInheritanceTax { get; set; }

        /// <summary>
        /// Gets or sets the municipality inheritance tax.
        /// </summary>
        /// <value>
        /// The municipalityInheritanceTax.
        /// </value>
        [ExportableValue("municipalityInheritanceTax")]
        public decimal MunicipalityInheritanceTax { get; set; }

        /// <summary>
        /// Gets or sets the succession tax.
        /// </summary>
        /// <value>
        /// The successionTax.
        /// </value>
        [ExportableValue("successionTax")]
        public decimal SuccessionTax { get; set; }

        /// <summary>
        /// Gets or sets the canton transfer taxes.
        /// </summary>
        /// <value>
        /// The cantonTransferTax.
        /// </value>
        [ExportableValue("cantonTransferTax")]
        public decimal CantonTransferTax { get; set; }

        /// <summary>
        /// Gets or sets the municipality transfer taxes.
        /// </summary>
        /// <value>
        /// The municipalityTransferTax.
        /// </value>
        [ExportableValue("municipalityTransferTax")]
        public decimal MunicipalityTransferTax { get; set; }

        /// <summary>
        /// Gets or sets the net succession.
        /// </summary>
        /// <value>
        /// The netSuccession.
        /// </value>
        [ExportableValue("netSuccession")]
        public decimal NetSuccession { get; set; }

        #endregion
    }
}
