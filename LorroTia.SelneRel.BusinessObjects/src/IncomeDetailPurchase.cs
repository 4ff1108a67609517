using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail purchase that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailPurchase : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IncomeDetailPurchase()
        {
            // Both lump-sum flags start true because a plain bool would otherwise default to
            // false. A new purchase record therefore means "use the lump sum" for occupational
            // expenses until a caller switches it off. The detailed cost fields (travel, lunch
            // out, weekly stay) and the correction fields stay 0 at creation. Any code that sums
            // those details while the flag is still true works from zeros, so turning the flag off
            // without entering amounts leaves the detailed expenses at 0. Objects rebuilt by a
            // deserializer that calls this constructor first keep true for any flag missing from
            // the stored data. Stored data that holds false overwrites it as usual.
            this.OccupationalExpensesLumpsumLeading = true;
            // The second person gets the same default even when the family is single. Code must
            // not read this flag as evidence that a second earner exists. EmploymentGrossSecond is
            // still 0, and the family's Partnership decides whether the second person counts.
            // HasLobLeading and HasLobSecond are nullable and stay null here, so "not answered"
            // remains distinct from false. The net-income and social-deduction fields are nullable
            // too and stay null rather than 0 until entered.
            this.OccupationalExpensesLumpsumSecond = true;
        }

        /// <summary>
        /// Gross employment income leading person.
        /// </summary>
        [ExportableValue("grossIncomeLeading")]
        public decimal EmploymentGrossLeading { get; set; }

        /// <summary>
        /// Gross employment income second person.
        /// </summary>
        [ExportableValue("grossIncomeSecond")]
        public decimal EmploymentGrossSecond { get; set; }

        /// <summary>
        /// Net employment income leading person.
        /// </summary>
        public decimal? EmploymentNetLeading { get; set; }

        /// <summary>
        /// Net employment income second person.
        /// </summary>
        public decimal? EmploymentNetSecond { get; set; }

        /// <summary>
        /// Social security deductions of employment income leading person.
        /// </summary>
        public decimal? SocialDeductionsLeading { get; set; }

        /// <summary>
        /// Social security deductions of employment income second person.
        /// </summary>
        public decimal? SocialDeductionsSecond { get; set; }

        /// <summary>
        /// LOB contributions leading person.
        /// </summary>
        [ExportableValue("lobContributionsLeading")]
        public decimal LobContributionsLeading { get; set; }

        /// <summary>
        /// LOB contributions second person.
        /// </summary>
        [ExportableValue("lobContributionsSecond")]
        public decimal LobContributionsSecond { get; set; }

        /// <summary>
        /// Occupational expenses leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesLeading")]
        public decimal OccupationalExpensesLeading { get; set; }

        /// <summary>
        /// Occupational expenses second person.
        /// </summary>
        [ExportableValue("occupationalExpensesSecond")]
        public decimal OccupationalExpensesSecond { get; set; }

        /// <summary>
        /// Occupational expenses travel costs leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsLeading")]
        public decimal OccupationalExpensesTravelCostsLeading { get; set; }

        /// <summary>
        /// Occupational expenses travel costs second person.
        /// </summary>
        [ExportableValue("occupationalExpensesTravelCostsSecond")]
        public decimal OccupationalExpensesTravelCostsSecond { get; set; }

        /// <summary>
        /// Occupational expenses lunch out costs leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsLeading")]
        public decimal OccupationalExpensesLunchOutCostsLeading { get; set; }

        /// <summary>
        /// Occupational expenses lunch out costs second person.
        /// </summary>
        [ExportableValue("occupationalExpensesLunchOutCostsSecond")]
        public decimal OccupationalExpensesLunchOutCostsSecond { get; set; }

        /// <summary>
        /// Occupational expenses weekly stay costs leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsLeading")]
        public decimal OccupationalExpensesWeeklyStayCostsLeading { get; set; }

        /// <summary>
        /// Occupational expenses weekly stay costs second person.
        /// </summary>
        [ExportableValue("occupationalExpensesWeeklyStayCostsSecond")]
        public decimal OccupationalExpensesWeeklyStayCostsSecond { get; set; }

        /// <summary>
        /// True if the leading person has to add second income.
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeLeading")]
        public bool OccupationalExpensesSecondIncomeLeading { get; set; }
        
        /// <summary>
        /// True if the second person has to add second income.
        /// </summary>
        [ExportableValue("occupationalExpensesSecondIncomeSecond")]
        public bool OccupationalExpensesSecondIncomeSecond { get; set; }
        
        /// <summary>
        /// True if the leading person has a lumpsum.
        /// </summary>
        [ExportableValue("occupationalExpensesLumpsumLeading")]
        public bool OccupationalExpensesLumpsumLeading { get; set; }
        
        /// <summary>
        /// True if the second person has a lumpsum.
        /// </summary>
        [ExportableValue("occupationalExpensesLumpsumSecond")]
        public bool OccupationalExpensesLumpsumSecond { get; set; }

        /// <summary>
        /// Family allowances leading person.
        /// </summary>
        [ExportableValue("familyAllowancesLeading")]
        public decimal FamilyAllowancesLeading { get; set; }

        /// <summary>
        /// Family allowances second person.
        /// </summary>
        [ExportableValue("familyAllowancesSecond")]
        public decimal FamilyAllowancesSecond { get; set; }

        /// <summary>
        /// Other income leading person.
        /// </summary>
        [ExportableValue("otherIncomeLeading")]
        public decimal OtherIncomeLeading { get; set; }

        /// <summary>
        /// Other income second person.
        /// </summary>
        [ExportableValue("otherIncomeSecond")]
        public decimal OtherIncomeSecond { get; set; }

        /// <summary>
        /// Correction regardless LOB leading person.
        /// </summary>
        public bool? HasLobLeading { get; set; }

        /// <summary>
        /// Correction regardless LOB second person.
        /// </summary>
        public bool? HasLobSecond { get; set; }

        /// <summary>
        /// Occupational expenses correction canton leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesCorrectionCanton")]
        public decimal OccupationalExpensesCorrectionCantonLeading { get; set; }

        /// <summary>
        /// Occupational expenses correction canton second person.
        /// </summary>
        [ExportableValue("occupationalExpensesCorrectionCantonSecond")]
        public decimal OccupationalExpensesCorrectionCantonSecond { get; set; }

        /// <summary>
        /// Occupational expenses correction federal leading person.
        /// </summary>
        [ExportableValue("occupationalExpensesCorrectionFederal")]
        public decimal OccupationalExpensesCorrectionFederalLeading { get; set; }

        /// <summary>
        /// Occupational expenses correction federal second person.
        /// </summary>
        [ExportableValue("occupationalExpensesCorrectionFederalSecond")]
        public decimal OccupationalExpensesCorrectionFederalSecond { get; set; }

        /// <summary>
        /// Contributions to OASI for non gainfuls leading person.
        /// </summary>
        [ExportableValue("oasiContributionsNonGainfulLeading")]
        public decimal OasiContributionsNonGainfulLeading { get; set; }

        /// <summary>
        /// Contributions to OASI for non gainfuls second person.
        /// </summary>
        [ExportableValue("oasiContributionsNonGainfulSecond")]
        public decimal OasiContributionsNonGainfulSecond { get; set; }
    }
}
