using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Participation of a safekeeping account with its yield and assets.
    /// </summary>
    public class Participation
    {
        /// <summary>
        /// Gets or sets the tax year.
        /// </summary>
        /// <value>
        /// The tax year.
        /// </value>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets the canton.
        /// </summary>
        public CantonType? Canton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is business.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is business; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusiness { get; set; }

        /// <summary>
        /// Gets or sets the participation part.
        /// </summary>
        /// <value>
        /// The participation part.
        /// </value>
        public decimal ParticipationPart { get; set; }

        /// <summary>
        /// Gets or sets the amount income.
        /// </summary>
        public decimal AmountIncome { get; set; }

        /// <summary>
        /// Gets or sets the amount asset.
        /// </summary>
        public decimal AmountAsset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is CH.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is CH; otherwise, <c>false</c>.
        /// </value>
        public bool IsCH { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is asset type participation.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is asset type participation; otherwise, <c>false</c>.
        /// </value>
        public bool IsAssetTypeParticipation { get; set; }
    }

    /// <summary>
    /// Outcome of the asset side of a participation: the full asset value, the reduced value, and
    /// whether partial taxation applied.
    /// </summary>
    public class ParticipationAssetResult
    {
        public decimal Asset { get; set; }

        public decimal AssetReduced { get; set; }

        /// <summary>
        /// When this is false, AssetReduced is not guaranteed to differ from Asset; this class does
        /// not relate the two amounts.
        /// </summary>
        public bool PartialTaxation { get; set; }
    }
}
