using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the Providence 3a return on investment variant.
    /// </summary>
    /// <value>
    /// The Providence 3a return on investment variant.
    /// </value>
    [Serializable]
    public class Providence3ARoiVariant : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the income tax payer id.
        /// </summary>
        /// <value>
        /// The income tax payer id.
        /// </value>
        public int? IncomeTaxPayerId { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a person leading.
        /// </summary>
        /// <value>
        /// The Providence 3a person leading.
        /// </value>
        public Providence3ARoiPerson PersonLeading { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a person second.
        /// </summary>
        /// <value>
        /// The Providence 3a person second.
        /// </value>
        public Providence3ARoiPerson PersonSecond { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the income tax payer.
        /// </summary>
        /// <value>
        /// The income tax payer.
        /// </value>
        public IncomeTaxPayer IncomeTaxPayer { get; set; }

        /// <summary>
        /// Gets or sets the income tax variant.
        /// </summary>
        /// <value>
        /// The income tax variant.
        /// </value>
        public IncomeVariant IncomeVariant { get; set; }

        /// <summary>
        /// Gets or sets the income variant id.
        /// </summary>
        /// <value>
        /// The income variant id.
        /// </value>
        public int? IncomeVariantId { get; set; }
        
        /// <summary>
        /// Gets or sets the dossier id.
        /// </summary>
        /// <value>
        /// The dossier id.
        /// </value>
        public int DossierId { get; set; }
        
        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>
        /// The sequence.
        /// </value>
        public int Sequence { get; set; }
    }
}
