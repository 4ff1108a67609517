using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Gets or sets the 3a ROI person.
    /// </summary>
    /// <value>
    /// The 3a ROI person.
    /// </value>
    [Serializable]
    public class Providence3ARoiPerson : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the Providence3ARoiPerson class.
        /// </summary>
        public Providence3ARoiPerson()
        {
            // Both lists start empty so that a person with no contracts or payments can still be
            // processed without null checks. Each contract and each payment carries its own
            // Providence3ARoiPersonId back to this person, but nothing here sets that value when
            // an item is added. Code that adds items to either list has to set that Id itself for
            // the link to be stored.
            Providence3AContracts = new Collection<Providence3ARoiContract>();
            // Capital payments carry their own Sequence field. Nothing here keeps the list order
            // in line with those Sequence values.
            ProvidenceCapitalPayments = new Collection<Providence3ARoiCapitalPayment>();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a contracts.
        /// </summary>
        /// <value>
        /// The Providence 3 a contracts.
        /// </value>
        public Collection<Providence3ARoiContract> Providence3AContracts { get; set; }

        /// <summary>
        /// Gets or sets the Providence capital payments.
        /// </summary>
        /// <value>
        /// The Providence capital payments.
        /// </value>
        public Collection<Providence3ARoiCapitalPayment> ProvidenceCapitalPayments { get; set; }

        /// <summary>
        /// Gets or sets the 3a ROI person description.
        /// </summary>
        /// <value>
        /// The 3a ROI person description.
        /// </value>
        public string PersonDescription { get; set; }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>
        /// The date of birth.
        /// </value>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        /// <value>
        /// The gender.
        /// </value>
        public GenderType? Gender { get; set; }

        /// <summary>
        /// Gets or sets the Providence 3a variant id.
        /// </summary>
        /// <value>
        /// The Providence 3a variant id.
        /// </value>
        public int Providence3ARoiVariantId { get; set; }
    }
}
