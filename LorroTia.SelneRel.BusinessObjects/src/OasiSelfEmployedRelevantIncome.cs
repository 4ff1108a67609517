using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the relevant income part of the self employed oasi calculation
    /// </summary>
    /// <value>
    /// The relevant income.
    /// </value>
    [Serializable]
    public class OasiSelfEmployedRelevantIncome : IBusinessObject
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
        /// Gets or sets the net profit.
        /// </summary>
        /// <value>
        /// The net profit.
        /// </value>
        public decimal NetProfit { get; set; }

        /// <summary>
        /// Gets or sets the owners wage.
        /// </summary>
        /// <value>
        /// The owners wage.
        /// </value>
        public decimal OwnersWage { get; set; }

        /// <summary>
        /// Gets or sets the private shared.
        /// </summary>
        /// <value>
        /// The private shared.
        /// </value>
        public decimal PrivateShared { get; set; }

        /// <summary>
        /// Gets or sets the family allowances.
        /// </summary>
        /// <value>
        /// The family allowances.
        /// </value>
        public decimal FamilyAllowances { get; set; }

        /// <summary>
        /// Gets or sets the other wages.
        /// </summary>
        /// <value>
        /// The other wages.
        /// </value>
        public decimal OtherWages { get; set; }

        /// <summary>
        /// Gets or sets the mortgage interests.
        /// </summary>
        /// <value>
        /// The mortgage interests.
        /// </value>
        public decimal MortgageInterests { get; set; }

        /// <summary>
        /// Gets or sets the lob purchases.
        /// </summary>
        /// <value>
        /// The lob purchases.
        /// </value>
        public decimal LobPurchases { get; set; }
    }
}
