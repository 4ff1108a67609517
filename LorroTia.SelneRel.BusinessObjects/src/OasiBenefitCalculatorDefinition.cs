using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// contains all data for a family of the oasi-benefit calculation
    /// </summary>
    [Serializable]
    public class OasiBenefitCalculatorDefinition : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OasiBenefitCalculatorDefinition"/> class.
        /// </summary>
        public OasiBenefitCalculatorDefinition()
        {
            // The list starts empty rather than null, so code that adds entries or loops over a
            // fresh definition needs no null check. The setter is public, though, so a caller can
            // still assign null, and the empty list is only guaranteed straight after
            // construction. Each entry is one individual-account record with a year, an amount and
            // additional credits. An empty list is a valid state and means no account entries have
            // been recorded yet. The collection itself does not stop two entries from carrying the
            // same year.
            IndividualAccounts = new Collection<OasiBenefitCalculatorIndividualAccount>();
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the oasi benefit calculator id.
        /// </summary>
        /// <value>
        /// The oasi benefit calculator id.
        /// </value>
        public int OasiBenefitCalculatorId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is leading.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is leading; otherwise, <c>false</c>.
        /// </value>
        public bool IsLeading { get; set; }

        /// <summary>
        /// Gets or sets the oasi calculation.
        /// </summary>
        /// <value>
        /// The oasi calculation.
        /// </value>
        public OasiCalculationMethodType OasiCalculation { get; set; }

        /// <summary>
        /// Gets or sets the income before marriage.
        /// </summary>
        /// <value>
        /// The income before marriage.
        /// </value>
        public decimal IncomeBeforeMarriage { get; set; }

        /// <summary>
        /// Gets or sets the income during marriage.
        /// </summary>
        /// <value>
        /// The income during marriage.
        /// </value>
        public decimal IncomeDuringMarriage { get; set; }

        /// <summary>
        /// Gets or sets the income until retirement.
        /// </summary>
        /// <value>
        /// The income until retirement.
        /// </value>
        public decimal IncomeUntilRetirement { get; set; }

        /// <summary>
        /// Gets or sets the additional credit items.
        /// </summary>
        /// <value>
        /// The additional credit items.
        /// </value>
        public decimal AdditionalCreditItems { get; set; }

        /// <summary>
        /// Gets or sets the oasi entry year.
        /// </summary>
        /// <value>
        /// The oasi entry year.
        /// </value>
        public int OasiEntryYear { get; set; }

        /// <summary>
        /// Gets or sets the missing before1979.
        /// </summary>
        /// <value>
        /// The missing before1979.
        /// </value>
        public int MissingBefore1979 { get; set; }

        /// <summary>
        /// Gets or sets the missing since1979.
        /// </summary>
        /// <value>
        /// The missing since1979.
        /// </value>
        public int MissingSince1979 { get; set; }

        /// <summary>
        /// Gets or sets the age of retirement.
        /// </summary>
        /// <value>
        /// The age of retirement.
        /// </value>
        public int AgeOfRetirement { get; set; }

        /// <summary>
        /// Gets or sets the age until which children annuities are paid.
        /// </summary>
        /// <value>
        /// The age until which children annuities are paid.
        /// </value>
        public int ChildrenAnnuitiesUntilAge { get; set; }

        /// <summary>
        /// Gets or sets the individual accounts.
        /// </summary>
        /// <value>
        /// The individual accounts.
        /// </value>
        public Collection<OasiBenefitCalculatorIndividualAccount> IndividualAccounts { get; set; }
    }
}
