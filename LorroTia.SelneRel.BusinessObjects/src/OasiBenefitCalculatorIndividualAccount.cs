using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// an individual account entry of the oasi benefit calculation
    /// </summary>
    [Serializable]
    public class OasiBenefitCalculatorIndividualAccount : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the oasi benefit calculator definition id.
        /// </summary>
        /// <value>
        /// The oasi benefit calculator definition id.
        /// </value>
        public int OasiBenefitCalculatorDefinitionId { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>
        /// The amount.
        /// </value>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the additional credits.
        /// </summary>
        /// <value>
        /// The additional credits.
        /// </value>
        public decimal AdditionalCredits { get; set; }
    }
}
