using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// contains all data for a self employed oasi-benefit calculation
    /// </summary>
    [Serializable]
    public class OasiSelfEmployed : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OasiSelfEmployed"/> class.
        /// </summary>
        public OasiSelfEmployed()
        {
            // Both child parts are created straight away, so code can set fields like
            // RelevantIncome.NetProfit without first building the child object. The children start
            // with Id and OasiSelfEmployedId at zero, so any link to this parent has to be set by
            // whoever stores them. A zero there only means the link has not been assigned yet. The
            // nullable rates and NetIncomeRelevant on this class are not filled in here and stay
            // null until they are set.
            RelevantIncome = new OasiSelfEmployedRelevantIncome();
            // EquityCapital gets the same treatment, so both parts exist on every new object and
            // all their decimal fields start at zero.
            EquityCapital = new OasiSelfEmployedEquityCapital();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the dossier id.
        /// </summary>
        /// <value>
        /// The dossier id.
        /// </value>
        public int DossierId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        /// <value>
        /// The gender.
        /// </value>
        public GenderType? Gender { get; set; }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>
        /// The date of birth.
        /// </value>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the relevant income.
        /// </summary>
        /// <value>
        /// The relevant income.
        /// </value>
        public OasiSelfEmployedRelevantIncome RelevantIncome { get; set; }

        /// <summary>
        /// Gets or sets the equity capital.
        /// </summary>
        /// <value>
        /// The equity capital.
        /// </value>
        public OasiSelfEmployedEquityCapital EquityCapital { get; set; }

        /// <summary>
        /// Gets or sets the net income relevant.
        /// </summary>
        /// <value>
        /// The net income relevant.
        /// </value>
        public decimal? NetIncomeRelevant { get; set; }

        /// <summary>
        /// Gets or sets the administration costs rate.
        /// </summary>
        /// <value>
        /// The administration costs rate.
        /// </value>
        public decimal? AdministrationCostsRate { get; set; }

        /// <summary>
        /// Gets or sets the family compensation fund rate.
        /// </summary>
        /// <value>
        /// The family compensation fund rate.
        /// </value>
        public decimal? FamilyCompensationFundRate { get; set; }

        /// <summary>
        /// Gets or sets the contributions registered.
        /// </summary>
        /// <value>
        /// The contributions registered.
        /// </value>
        public decimal ContributionsRegistered { get; set; }

        /// <summary>
        /// Gets or sets the interests equity capital rate.
        /// </summary>
        /// <value>
        /// The interests equity capital rate.
        /// </value>
        public decimal? InterestsEquityCapitalRate { get; set; }
    }
}
