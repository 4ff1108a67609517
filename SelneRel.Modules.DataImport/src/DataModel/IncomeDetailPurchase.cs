using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for purchase.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailPurchase
    {
        /// <summary>
        /// Gets or sets gross income of the leading tax payer.
        /// </summary>
        public decimal EmploymentGrossLeading { get; set; }
        /// <summary>
        /// Gets or sets gross income of the second tax payer.
        /// </summary>
        public decimal EmploymentGrossSecond { get; set; }

        /// <summary>
        /// Gets or sets net income of the leading tax payer.
        /// </summary>
        public decimal? EmploymentNetLeading { get; set; }
        /// <summary>
        /// Gets or sets net income of the second tax payer.
        /// </summary>
        public decimal? EmploymentNetSecond { get; set; }

        /// <summary>
        /// Gets or sets secondary employment income of the leading tax payer.
        /// </summary>
        public decimal? EmploymentSecondaryLeading { get; set; }
        /// <summary>
        /// Gets or sets secondary employment income of the second tax payer.
        /// </summary>
        public decimal? EmploymentSecondarySecond { get; set; }

        /// <summary>
        /// Gets or sets attendance fee of the leading tax payer.
        /// </summary>
        public decimal? AttendanceFeeLeading { get; set; }
        /// <summary>
        /// Gets or sets attendance fee of the second tax payer.
        /// </summary>
        public decimal? AttendanceFeeSecond { get; set; }

        /// <summary>
        /// Gets or sets social deductions of the leading tax payer.
        /// </summary>
        public decimal? SocialDeductionsLeading { get; set; }
        /// <summary>
        /// Gets or sets social deductions of the second tax payer.
        /// </summary>
        public decimal? SocialDeductionsSecond { get; set; }

        /// <summary>
        /// Gets or sets contributions for LOB of the leading tax payer.
        /// </summary>
        public decimal LobContributionsLeading { get; set; }
        /// <summary>
        /// Gets or sets contributions for LOB of the second tax payer.
        /// </summary>
        public decimal LobContributionsSecond { get; set; }

        /// <summary>
        /// Gets or sets occupational expenses of the leading tax payer.
        /// </summary>
        public decimal? OccupationalExpensesLeading { get; set; }
        /// <summary>
        /// Gets or sets occupational expenses of the second tax payer.
        /// </summary>
        public decimal? OccupationalExpensesSecond { get; set; }

        /// <summary>
        /// Gets or sets occupational expenses details.
        /// </summary>
        public IncomeDetailOccupationalExpenses OccupationalExpenses { get; set; }

        /// <summary>
        /// Gets or sets family allowances of the leading tax payer.
        /// </summary>
        public decimal FamilyAllowancesLeading { get; set; }

        /// <summary>
        /// Gets or sets family allowances of the second tax payer.
        /// </summary>
        public decimal FamilyAllowancesSecond { get; set; }

        /// <summary>
        /// Gets or sets other income of the leading tax payer.
        /// </summary>
        public decimal OtherIncomeLeading { get; set; }
        /// <summary>
        /// Gets or sets other income of the second tax payer.
        /// </summary>
        public decimal OtherIncomeSecond { get; set; }

        /// <summary>
        /// Gets or sets if the leading tax payer has LOB.
        /// </summary>
        public bool? HasLobLeading { get; set; }
        /// <summary>
        /// Gets or sets if the second tax payer has LOB.
        /// </summary>
        public bool? HasLobSecond { get; set; }

        /// <summary>
        /// Gets or sets occupational expenses correction canton.
        /// </summary>
        [DataModelValidToVersion(100)]
        public decimal OccupationalExpensesCorrectionCanton { get; set; }
        /// <summary>
        /// Gets or sets occupational expenses correction federal.
        /// </summary>
        [DataModelValidToVersion(100)]
        public decimal OccupationalExpensesCorrectionFederal { get; set; }

        /// <summary>
        /// Gets or sets occupational expenses correction canton of the leading tax payer.
        /// </summary>
        [DataModelValidFromVersion(101)]
        public decimal OccupationalExpensesCorrectionCantonLeading { get; set; }
        /// <summary>
        /// Gets or sets occupational expenses correction federal of the leading tax payer.
        /// </summary>
        [DataModelValidFromVersion(101)]
        public decimal OccupationalExpensesCorrectionFederalLeading { get; set; }
        /// <summary>
        /// Gets or sets occupational expenses correction canton of the second tax payer.
        /// </summary>
        [DataModelValidFromVersion(101)]
        public decimal OccupationalExpensesCorrectionCantonSecond { get; set; }
        /// <summary>
        /// Gets or sets occupational expenses correction federal of the second tax payer.
        /// </summary>
        [DataModelValidFromVersion(101)]
        public decimal OccupationalExpensesCorrectionFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets OASI contributions of the leading tax payer.
        /// </summary>
        public decimal OasiContributionsNonGainfulLeading { get; set; }
        /// <summary>
        /// Gets or sets OASI contributions of the second tax payer.
        /// </summary>
        public decimal OasiContributionsNonGainfulSecond { get; set; }
    }
}
