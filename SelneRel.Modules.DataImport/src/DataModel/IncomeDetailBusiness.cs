using System;
using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents income details of a business.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailBusiness
    {
        /// <summary>
        /// Gets or sets the description of the business.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the start date of the business.
        /// </summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Gets or sets the end date of the business.
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Gets or sets the assets of the business.
        /// </summary>
        public decimal Assets { get; set; }
        /// <summary>
        /// Gets or sets the profit of the business.
        /// </summary>
        public decimal Profit { get; set; }
        /// <summary>
        /// Gets or sets the business type.
        /// </summary>
        public BusinessType BusinessType { get; set; }
        /// <summary>
        /// Gets or sets the rate of return on equity.
        /// </summary>
        public decimal? RateOfReturnOnEquity { get; set; }
        /// <summary>
        /// Gets or sets the interests of busines debts.
        /// </summary>
        public decimal InterestsOnDebts { get; set; }
        /// <summary>
        /// Gets or sets the business outside capital.
        /// </summary>
        public decimal OutsideCapital { get; set; }
        /// <summary>
        /// Gets or sets the opening balance of the business.
        /// </summary>
        public decimal? OpeningBalance { get; set; }
        /// <summary>
        /// Gets or sets the liquidation balance of the business.
        /// </summary>
        public decimal? LiquidationBalance { get; set; }
        /// <summary>
        /// Gets or sets if the income detail is for the leading tax payer.
        /// </summary>
        public bool IsLeading { get; set; }
        /// <summary>
        /// Gets or sets if it is an main business.
        /// </summary>
        public bool IsMain { get; set; }
        /// <summary>
        /// Gets or sets if the business has an LOB-insurance.
        /// </summary>
        public bool HasLob { get; set; }
    }
}
