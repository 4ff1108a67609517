using System;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the Providence 3a return on investment capital payment.
    /// </summary>
    /// <value>
    /// The Providence 3a return on investment capital payment.
    /// </value>
    [Serializable]
    public class Providence3ARoiCapitalPayment : IBusinessObject
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the capital.
        /// </summary>
        /// <value>
        /// The capital.
        /// </value>
        public decimal Capital { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public ProvidenceCapitalType ProvidenceCapitalType { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a return on investment person id.
        /// </summary>
        /// <value>
        /// The Providence 3a return on investment person id.
        /// </value>
        public int Providence3ARoiPersonId { get; set; }

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>
        /// The sequence.
        /// </value>
        public int Sequence { get; set; }
    }
}
