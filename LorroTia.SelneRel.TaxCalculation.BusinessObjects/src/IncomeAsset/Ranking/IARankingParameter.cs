using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking
{
    /// <summary>
    /// IncomeAsset RankingParameter.
    /// </summary>
    [Serializable]
    public class IARankingParameter : RankingParameter
    {
        /// <summary>
        /// Gets or sets the client object.
        /// </summary>
        /// <value>
        /// The client object.
        /// </value>
        public IncomeVariant Variant
        {
            // The income variant whose figures are ranked across domiciles.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id district.
        /// </summary>
        /// <value>
        /// The id district/towen.
        /// </value>
        public int DomicileId
        {
            // Identifier of the domicile the ranking starts from. It is a plain int, so the
            // default of zero is indistinguishable from an unset value.
            get;
            set;
        }
    }

    /// <summary>
    /// IncomeAsset RankingResult.
    /// </summary>
    public class IARankingResult : RankingResult<IARankingRowResult>
    {
        /// <summary>
        /// Gets or sets the IAResult result type to distinguish wether or not
        /// the client has a partner.
        /// </summary>
        public PartnershipType Partnership { get; set; }

        /// <summary>
        /// Gets or sets the taxable assets.
        /// </summary>
        /// <value>
        /// The taxable assets.
        /// </value>
        public decimal TaxableAssets { get; set; }

        /// <summary>
        /// Gets or sets the taxable income canton.
        /// </summary>
        /// <value>
        /// The taxable income canton.
        /// </value>
        public decimal TaxableIncomeCanton { get; set; }

        /// <summary>
        /// Gets or sets the taxable income federal.
        /// </summary>
        /// <value>
        /// The taxable income federal.
        /// </value>
        public decimal TaxableIncomeFederation { get; set; }

        /// <summary>
        /// Gets or sets the net assets.
        /// </summary>
        /// <value>
        /// The net assets.
        /// </value>
        public decimal NetAssets { get; set; }

        /// <summary>
        /// Gets or sets the net income.
        /// </summary>
        /// <value>
        /// The net income.
        /// </value>
        public decimal? NetIncome { get; set; }

        /// <summary>
        /// Gets or sets the tax year.
        /// </summary>
        /// <value>
        /// The tax year.
        /// </value>
        public int TaxYear { get; set; }

        /// <summary>
        /// These fields describe the taxpayer situation the ranking was computed for, for display
        /// alongside the rows.
        /// </summary>
        public int ChildrenCount { get; set; }
        public DenominationType DenominationLeading { get; set; }
        public DenominationType DenominationSecond { get; set; }
        /// <summary>
        /// Flag telling consumers that the detail part of the ranking holds no data.
        /// </summary>
        public bool IsDetailEmpty { get; set; }
        public TariffType Tariff { get; set; }
    }
}
