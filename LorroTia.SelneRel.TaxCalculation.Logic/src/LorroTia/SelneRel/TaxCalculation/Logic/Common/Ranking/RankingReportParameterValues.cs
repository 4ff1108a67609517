namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking
{
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Report class for the Tax Rate Ranking Report.
    /// </summary>
    public class RankingReportParameterValues
    {
        /// <summary>
        /// Gets the description of the variant used for the report.
        /// </summary>
        [ExportableValue("variantDescription")]
        public string VariantDescription { get; protected set; }

        /// <summary>
        /// Gets the description of the tax payer used for the report.
        /// </summary>
        [ExportableValue("taxPayerDescription")]
        public string TaxPayerDescription { get; protected set; }

        /// <summary>
        /// Gets the description of the domicile used for the report.
        /// </summary>
        [ExportableValue("domicileDescription")]
        public string DomicileDescription { get; protected set; }

        /// <summary>
        /// Gets the canton_id used for calculation.
        /// </summary>
        [ExportableValue("canton", ExportableEnumKey = "cantonTypeCode")]
        public CantonType Canton { get; protected set; }

        /// <summary>
        /// Gets the year used for calculation.
        /// </summary>
        [ExportableValue("year")]
        public int Year { get; protected set; }
    }
}
