using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the Asset part of block A of the Oasi Berechnungsbogen.
    /// </summary>
    /// <value>
    /// The asset.
    /// </value>
    [Serializable]
    public class OasiNonGainfulAsset : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the non-gainful calculation id.
        /// </summary>
        /// <value>
        /// The non-gainful calculation id.
        /// </value>
        public int OasiNonGainfulId { get; set; }

        /// <summary>
        /// Gets or sets the savings accounts.
        /// </summary>
        /// <value>
        /// The savings accounts.
        /// </value>
        public decimal SavingsAccounts { get; set; }

        /// <summary>
        /// Gets or sets the securities.
        /// </summary>
        /// <value>
        /// The securities.
        /// </value>
        public decimal Securities { get; set; }

        /// <summary>
        /// Gets or sets the assets with usufruct.
        /// </summary>
        /// <value>
        /// The assets with usufruct.
        /// </value>
        public decimal AssetsWithUsufruct { get; set; }

        /// <summary>
        /// Gets or sets the real estate net assets.
        /// </summary>
        /// <value>
        /// The real estate net assets.
        /// </value>
        public decimal RealEstateNetAssets { get; set; }

        /// <summary>
        /// Gets or sets the nullable<decimal> total.
        /// </summary>
        /// <value>
        /// The nullable<decimal> total.
        /// </value>
        public decimal? Total { get; set; }
    }
}
