using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the domicile.
    /// </summary>
    /// <value>
    /// The domicile.
    /// </value>
    [Serializable]
    public class ProfitCapitalDomicile : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the ProfitCapitalDomicile class.
        /// </summary>
        public ProfitCapitalDomicile()
        {
            // All four child objects are built in the constructor, so a new domicile always has a
            // full tree for export and later calculation. A new domicile's children start with Id
            // and ProfitCapitalDomicileId at zero, and the link to the parent has to be set by the
            // code that saves them. The order of the four lines does not matter, since no child
            // depends on another.
            ProfitCapitalTaxableValues = new ProfitCapitalTaxableValue();
            // DomicileData is exported under the Excel name "domicile". The child list on
            // ProfitCapitalTaxPayer uses the same element name, "domicile".
            DomicileData = new DomicileData();
            // The details object brings its own empty list of losses carried forward, which its
            // constructor creates.
            ProfitCapitalDetails = new ProfitCapitalDetail();
            // StartDate and EndDate are non-nullable and start at DateTime.MinValue unless a
            // caller sets them. Nothing here checks that the start comes before the end.
            ProfitCapitalTaxReformOasiFinancing = new ProfitCapitalTaxReformOasiFinancing();
        }

        /// <summary>
        /// Gets or sets the domicile data.
        /// </summary>
        /// <value>
        /// The domicile data.
        /// </value>
        [ExportableChildObject("domicileData", ExcelExportName = "domicile")]
        public DomicileData DomicileData { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>
        /// The start date.
        /// </value>
        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>
        /// The end date.
        /// </value>
        [ExportableValue("endDate")]
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is main tax domicile.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is main tax domicile; otherwise, <c>false</c>.
        /// </value>
        [ExportableValue("isMainTaxDomicile")]
        public bool IsMainTaxDomicile { get; set; }
        
        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public int Sequence { get; set; }
        
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [ExportableValue("domicileType", ExportableEnumKey = "domicileTypeCode")]
        public LegalBodyDomicileType DomicileType { get; set; }
        
        /// <summary>
        /// Gets or sets the profit capital tax payer id.
        /// </summary>
        /// <value>
        /// The profit capital tax payer id.
        /// </value>
        public int ProfitCapitalTaxPayerId { get; set; }

        /// <summary>
        /// Gets or sets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        [ExportableChildObject("profitCapitalDetails", ExcelExportName = "details")]
        public ProfitCapitalDetail ProfitCapitalDetails { get; set; }

        /// <summary>
        /// Gets or sets the taxable values.
        /// </summary>
        /// <value>
        /// The taxable values.
        /// </value>
        [ExportableChildObject("profitCapitalTaxableValues", ExcelExportName = "taxableValues")]
        public ProfitCapitalTaxableValue ProfitCapitalTaxableValues { get; set; }

        /// <summary>
        /// Gets or sets the tax reform oasi financing.
        /// </summary>
        /// <value>
        /// The tax reform oasi financing.
        /// </value>
        [ExportableChildObject("profitCapitalTaxReformOasiFinancing", ExcelExportName = "taxReformOasiFinancing")]
        public ProfitCapitalTaxReformOasiFinancing ProfitCapitalTaxReformOasiFinancing { get; set; }
    }
}
