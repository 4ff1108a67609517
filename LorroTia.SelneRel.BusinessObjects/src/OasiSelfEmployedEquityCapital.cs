using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the EquityCapital part of the self employed oasi calculation
    /// </summary>
    /// <value>
    /// The EquityCapital.
    /// </value>
    [Serializable]
    public class OasiSelfEmployedEquityCapital : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the self employed calculation id.
        /// </summary>
        /// <value>
        /// The self employed calculation id.
        /// </value>
        public int OasiSelfEmployedId { get; set; }

        /// <summary>
        /// Gets or sets the equity capital balance.
        /// </summary>
        /// <value>
        /// The equity capital balance.
        /// </value>
        public decimal EquityCapitalBalance { get; set; }

        /// <summary>
        /// Gets or sets the book value real estates.
        /// </summary>
        /// <value>
        /// The book value real estates.
        /// </value>
        public decimal BookValueRealEstates { get; set; }

        /// <summary>
        /// Gets or sets the tax value real estates.
        /// </summary>
        /// <value>
        /// The tax value real estates.
        /// </value>
        public decimal TaxValueRealEstates { get; set; }

        /// <summary>
        /// Gets or sets the mortgage amount.
        /// </summary>
        /// <value>
        /// The mortgage amount.
        /// </value>
        public decimal MortgageAmount { get; set; }
    }
}
