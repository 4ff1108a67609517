using System;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking
{
    /// <summary>
    /// IncomeAsset ranking row result.
    /// </summary>
    [Serializable]
    public class RankingListObject
    {
        #region Properties

        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        public CantonType CantonName
        {
            // Canton of the ranked municipality. The enum is not nullable, so a row always carries
            // a canton value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Community
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the BFS.
        /// </summary>
        /// <value>
        /// The BFS.
        /// </value>
        public int Bfs
        {
            // Municipality number as an int. A value of zero means it was never set.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is capital.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is capital; otherwise, <c>false</c>.
        /// </value>
        public bool IsCapital
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the taxable income canton.
        /// </summary>
        /// <value>
        /// The taxable income canton.
        /// </value>
        public decimal TaxableIncomeCanton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the taxable income federation.
        /// </summary>
        /// <value>
        /// The taxable income federation.
        /// </value>
        public decimal TaxableIncomeFederation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the taxable assets.
        /// </summary>
        /// <value>
        /// The taxable assets.
        /// </value>
        public decimal TaxableAssets
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income canton.
        /// </summary>
        /// <value>
        /// The tax income canton.
        /// </value>
        public decimal TaxIncomeCanton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income community.
        /// </summary>
        /// <value>
        /// The tax income community.
        /// </value>
        public decimal TaxIncomeCommunity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income church.
        /// </summary>
        /// <value>
        /// The tax income church.
        /// </value>
        public decimal TaxIncomeChurch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income subtotal.
        /// </summary>
        /// <value>
        /// The tax income subtotal.
        /// </value>
        public decimal TaxIncomeSubtotal
        {
            // The subtotal, federal and total amounts are set independently. This row does not
            // compute them from the canton, community and church parts.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income federation.
        /// </summary>
        /// <value>
        /// The tax income federation.
        /// </value>
        public decimal TaxIncomeFederation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax income total.
        /// </summary>
        /// <value>
        /// The tax income total.
        /// </value>
        public decimal TaxIncomeTotal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets canton.
        /// </summary>
        /// <value>
        /// The tax assets canton.
        /// </value>
        public decimal TaxAssetsCanton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets community.
        /// </summary>
        /// <value>
        /// The tax assets community.
        /// </value>
        public decimal TaxAssetsCommunity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets church.
        /// </summary>
        /// <value>
        /// The tax assets church.
        /// </value>
        public decimal TaxAssetsChurch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets subtotal.
        /// </summary>
        /// <value>
        /// The tax assets subtotal.
        /// </value>
        public decimal TaxAssetsSubtotal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets federation.
        /// </summary>
        /// <value>
        /// The tax assets federation.
        /// </value>
        public decimal TaxAssetsFederation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax assets total.
        /// </summary>
        /// <value>
        /// The tax assets total.
        /// </value>
        public decimal TaxAssetsTotal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax canton.
        /// </summary>
        /// <value>
        /// The tax canton.
        /// </value>
        public decimal TaxCanton
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax community.
        /// </summary>
        /// <value>
        /// The tax community.
        /// </value>
        public decimal TaxCommunity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax church.
        /// </summary>
        /// <value>
        /// The tax church.
        /// </value>
        public decimal TaxChurch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax subtotal.
        /// </summary>
        /// <value>
        /// The tax subtotal.
        /// </value>
        public decimal TaxSubtotal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax federation.
        /// </summary>
        /// <value>
        /// The tax federation.
        /// </value>
        public decimal TaxFederation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tax total.
        /// </summary>
        /// <value>
        /// The tax total.
        /// </value>
        public decimal TaxTotal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the marginal taxrate income.
        /// </summary>
        /// <value>
        /// The marginal taxrate income.
        /// </value>
        public decimal MarginalTaxrateIncome
        {
            // Marginal rates are stored as given. This class sets no scale and no range for them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the marginal taxrate assets.
        /// </summary>
        /// <value>
        /// The marginal taxrate assets.
        /// </value>
        public decimal MarginalTaxrateAssets
        {
            get;
            set;
        }
        
        #endregion
    }
}
