using System;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the Providence 3a contract.
    /// </summary>
    /// <value>
    /// The Providence 3a contract.
    /// </value>
    [Serializable]
    public class Providence3ARoiContract : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the product A id.
        /// </summary>
        /// <value>
        /// The product A id.
        /// </value>
        public Guid ProductAId { get; set; }

        /// <summary>
        /// Gets or sets the product B id.
        /// </summary>
        /// <value>
        /// The product B id.
        /// </value>
        public Guid ProductBId { get; set; }

        /// <summary>
        /// Gets or sets the product A.
        /// </summary>
        /// <value>
        /// The product A.
        /// </value>
        public ThirdPillarProduct ProductA { get; set; }

        /// <summary>
        /// Gets or sets the product B.
        /// </summary>
        /// <value>
        /// The product B.
        /// </value>
        public ThirdPillarProduct ProductB { get; set; }

        /// <summary>
        /// Gets or sets the expected yield rate A.
        /// </summary>
        /// <value>
        /// The expected yield rate A.
        /// </value>
        public decimal? ExpectedYieldRateA { get; set; }

        /// <summary>
        /// Gets or sets the expected yield rate B.
        /// </summary>
        /// <value>
        /// The expected yield rate B.
        /// </value>
        public decimal? ExpectedYieldRateB { get; set; }

        /// <summary>
        /// Gets or sets the expiration age.
        /// </summary>
        /// <value>
        /// The expiration age.
        /// </value>
        public int? ExpirationAge { get; set; }

        /// <summary>
        /// Gets or sets the yearly payment.
        /// </summary>
        /// <value>
        /// The yearly payment.
        /// </value>
        public decimal YearlyPayment { get; set; }

        /// <summary>
        /// Gets or sets the starting capital.
        /// </summary>
        /// <value>
        /// The starting capital.
        /// </value>
        public decimal StartingCapital { get; set; }

        /// <summary>
        /// Gets or sets the guaranteed maturity capital.
        /// </summary>
        /// <value>
        /// The guaranteed maturity capital.
        /// </value>
        public decimal? GuaranteedMaturityCapital { get; set; }

        /// <summary>
        /// Gets or sets the surplus maturity capital.
        /// </summary>
        /// <value>
        /// The surplus maturity capital.
        /// </value>
        public decimal? SurplusMaturityCapital { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>
        /// The sequence.
        /// </value>
        public int Sequence { get; set; }

        /// <summary>
        /// Gets or sets the is expected yield rate calculated.
        /// </summary>
        /// <value>
        /// The is expected yield rate calculated.
        /// </value>
        public int IsExpectedYieldRateCalculated { get; set; }

        /// <summary>
        /// Gets or sets the guaranteed maturity capital 3b.
        /// </summary>
        /// <value>
        /// The guaranteed maturity capital 3b.
        /// </value>
        public decimal? GuaranteedMaturityCapital3B { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a return on investment person id.
        /// </summary>
        /// <value>
        /// The Providence 3a return on investment person id.
        /// </value>
        public int Providence3ARoiPersonId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [including reinvestment].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [including reinvestment]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludingReinvestment { get; set; }
    }
}
