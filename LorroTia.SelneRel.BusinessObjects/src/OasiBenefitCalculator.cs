using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// a calculation of the oasi benefit
    /// </summary>
    [Serializable]
    public class OasiBenefitCalculator : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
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
        /// Gets or sets the family.
        /// </summary>
        /// <value>
        /// The family.
        /// </value>
        public Family Family { get; set; }

        /// <summary>
        /// Gets or sets the family id.
        /// </summary>
        /// <value>
        /// The family id.
        /// </value>
        public int? FamilyId { get; set; }

        /// <summary>
        /// Gets or sets the oasi benefit calculator definition leading.
        /// </summary>
        /// <value>
        /// The oasi benefit calculator definition leading.
        /// </value>
        public OasiBenefitCalculatorDefinition OasiBenefitCalculatorDefinitionLeading { get; set; }

        /// <summary>
        /// Gets or sets the oasi benefit calculator definition second.
        /// </summary>
        /// <value>
        /// The oasi benefit calculator definition second.
        /// </value>
        public OasiBenefitCalculatorDefinition OasiBenefitCalculatorDefinitionSecond { get; set; }
    }
}
