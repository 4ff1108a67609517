using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents the family of the tax payers.
    /// </summary>
    [DataModelClass]
    public class Family
    {
        /// <summary>
        /// Sets primary data of the class.
        /// </summary>
        public Family()
        {
            // A new family starts as single with only a leading person; the second person stays
            // null until one is set, so callers must check it before use.
            Partnership = PartnershipType.Single;
            // Children starts as an empty collection so code can add or enumerate children without
            // a null check, as long as nothing replaces it with null.
            Children = new Collection<Child>();
            PersonLeading = new Person();
            PersonSecond = null;
        }

        /// <summary>
        /// Gets or sets the name of the family.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the persons children.
        /// </summary>
        public Collection<Child> Children { get; set; }
        /// <summary>
        /// Gets or sets the partnership (marital status).
        /// </summary>
        public PartnershipType Partnership { get; set; }
        /// <summary>
        /// Gets or sets the date since the person has the partnership.
        /// </summary>
        public DateTime? PartnershipSince { get; set; }
        /// <summary>
        /// Gets or sets the residence type.
        /// </summary>
        public ResidenceType? ResidenceType { get; set; }
        /// <summary>
        /// Gets or sets the leading tax payer.
        /// </summary>
        public Person PersonLeading { get; set; }
        /// <summary>
        /// Gets or sets the sencond tax payer.
        /// </summary>
        public Person PersonSecond { get; set; }
    }
}
