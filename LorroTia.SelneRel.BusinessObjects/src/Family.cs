using System.Collections.ObjectModel;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a family.
    /// </summary>
    [System.Serializable]
    public class Family : IBusinessObject
    {
        /// <summary>
        /// Constructor setting initial attributes and child collections.
        /// </summary>
        public Family()
        {
            // A new family starts as Single. PartnershipSince stays null and ResidenceType stays
            // null until set.
            this.Partnership = PartnershipType.Single;
            // Children starts empty rather than null, so the children export list and any
            // enumeration work on a new family.
            this.Children = new Collection<Child>();
            // Both persons are always created, even for a Single family. PersonSecond is therefore
            // non-null by default, and code must not use "PersonSecond != null" to detect a
            // partner. Check Partnership instead. Both persons are exported under the Excel name
            // "person", told apart only by the suffixes _1 and _2.
            this.PersonLeading = new Person();
            this.PersonSecond = new Person();
        }

        /// <summary>
        /// Unique identification number of the <see cref="Family"/>.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of the <see cref="Family"/>.
        /// </summary>
        [ObjectDumpIgnore]
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("name")]
        public string Name { get; set; }

        /// <summary>
        /// List of <see cref="Child"/>s in the <see cref="Family"/>.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableChildList("children", "child")]
        public Collection<Child> Children { get; set; }

        /// <summary>
        /// Partnership type of the <see cref="Family"/>.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership { get; set; }

        /// <summary>
        /// If <see cref="Partnership"/> is <see cref="PartnershipType.Common"/> then valid since date in the <see cref="Family"/>.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("partnershipSince")]
        public System.DateTime? PartnershipSince { get; set; }

        /// <summary>
        /// Residence type in the <see cref="Family"/>.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("residenceType", ExportableEnumKey = "residenceTypeCode")]
        public ResidenceType? ResidenceType { get; set; }

        /// <summary>
        /// <see cref="Person"/> who is leading part of the <see cref="Family"/>.
        /// </summary>
        [Export.ExportableChildObject("personLeading", ExportSuffix = "_1", ExcelExportName = "person")]
        public Person PersonLeading { get; set; }

        /// <summary>
        /// Second <see cref="Person"/> of the <see cref="Family"/>.
        /// </summary>
        [Export.ExportableChildObject("personSecond", ExportSuffix = "_2", ExcelExportName = "person")]
        public Person PersonSecond { get; set; }
    }
}
