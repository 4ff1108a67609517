using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the tax reform oasi financing values
    /// </summary>
    /// <value>
    /// The tax reform oasi financing values.
    /// </value>
    [Serializable]
    public class ProfitCapitalTaxReformOasiFinancing : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the gross profit patentbox.
        /// </summary>
        /// <value>
        /// The gross profit patentbox.
        /// </value>
        [ExportableValue("GrossProfitPatentbox")]
        public decimal GrossProfitPatentbox { get; set; }

        /// <summary>
        /// Gets or sets the release hidden reserves.
        /// </summary>
        /// <value>
        /// The release hidden reserves.
        /// </value>
        [ExportableValue("ReleaseHiddenReserves")]
        public decimal? ReleaseHiddenReserves { get; set; }

        /// <summary>
        /// Gets or sets the offsetting entry.
        /// </summary>
        /// <value>
        /// The offsetting entry.
        /// </value>
        [ExportableValue("OffsettingEntry")]
        public decimal? OffsettingEntry { get; set; }

        /// <summary>
        /// Gets or sets the total research development.
        /// </summary>
        /// <value>
        /// The total research development.
        /// </value>
        [ExportableValue("TotalResearchDevelopment")]
        public decimal? TotalResearchDevelopment { get; set; }

        /// <summary>
        /// Gets or sets the additional taxable capital hidden reserves.
        /// </summary>
        /// <value>
        /// The additional taxable capital hidden reserves.
        /// </value>
        [ExportableValue("AdditionalTaxableCapitalHiddenReserves")]
        public decimal? AdditionalTaxableCapitalHiddenReserves { get; set; }

        /// <summary>
        /// Gets or sets the research development.
        /// </summary>
        /// <value>
        /// The research development.
        /// </value>
        [ExportableValue("ResearchDevelopment")]
        public decimal? ResearchDevelopment { get; set; }

        /// <summary>
        /// Gets or sets the deduction self financing.
        /// </summary>
        /// <value>
        /// The deduction self financing.
        /// </value>
        [ExportableValue("DeductionSelfFinancing")]
        public decimal? DeductionSelfFinancing { get; set; }

        /// <summary>
        /// Gets or sets the profit capital domicile id.
        /// </summary>
        /// <value>
        /// The profit capital domicile id.
        /// </value>
        public int ProfitCapitalDomicileId { get; set; }
    }
}
