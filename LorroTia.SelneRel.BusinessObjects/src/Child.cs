using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a individual child of a <see cref="Family"/>.
    /// </summary>
    [System.Serializable]
    public class Child : IBusinessObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Child()
        {
            // Without this default a new child would have an education age of 0, because the
            // property is a non-nullable int. Any child created through this constructor is
            // therefore exported as educationUntilAge 18 unless a caller sets another value.
            // Deserializers that call the parameterless constructor before assigning properties
            // only keep 18 when the stored data has no value of its own. Other properties keep
            // their type defaults: Gender, Denomination and DateOfBirth stay null, and
            // HabitationType, ParentLeadingPart and ParentSecondPart take the enum member with
            // value 0. The parent IDs stay 0 until the child is linked to a Family and its
            // persons.
            EducationUntilAge = 18;
        }

        /// <summary>
        /// Unique identification number.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the parent <see cref="Family"/>.
        /// </summary>
        public int FamilyId { get; set; }

        /// <summary>
        /// Unique identification number of the parent <see cref="Person"/> that is the leading part of the childs responsibility.
        /// </summary>
        public int ParentLeadingId { get; set; }

        /// <summary>
        /// Unique identification number of the parent <see cref="Person"/> that is the second part of the childs responsibility.
        /// </summary>
        public int ParentSecondId { get; set; }

        /// <summary>
        /// Firstname of the <see cref="Child"/>.
        /// </summary>
        [ObjectDumpIgnore]
        [ExportableValue("firstname")]
        public string Firstname { get; set; }

        /// <summary>
        /// Lastname of the <see cref="Child"/>.
        /// </summary>
        [ObjectDumpIgnore]
        [ExportableValue("lastname")]
        public string Lastname { get; set; }

        /// <summary>
        /// Gender of the <see cref="Child"/>.
        /// </summary>
        [ExportableValue("gender", ExportableEnumKey = "genderTypeCode")]
        public GenderType? Gender { get; set; }

        /// <summary>
        /// Date of birth of the <see cref="Child"/>.
        /// </summary>
        [ObjectDumpIgnore]
        [ExportableValue("dateOfBirth")]
        public System.DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Denomination of the <see cref="Child"/>.
        /// </summary>
        [ExportableValue("denomination", ExportableEnumKey = "denominationTypeCode")]
        public DenominationType? Denomination { get; set; }
        
        /// <summary>
        /// Age until in education.
        /// </summary>
        [ExportableValue("educationUntilAge")]
        public int EducationUntilAge { get; set; }

        /// <summary>
        /// Habitation type of the <see cref="Child"/>.
        /// </summary>
        [ExportableValue("habitationType", ExportableEnumKey = "habitationTypeCode")]
        public ChildrenHabitationType HabitationType { get; set; }

        /// <summary>
        /// Responsibility type of the <see cref="Child"/> of the leading part of the <see cref="Family"/>.
        /// </summary>
        [ExportableValue("parentLeadingPart", ExportableEnumKey = "responsibilityLeadingTypeCode")]
        public ChildrenResponsibilityType ParentLeadingPart { get; set; }

        /// <summary>
        /// Responsibility type of the <see cref="Child"/> of the second part of the <see cref="Family"/>.
        /// </summary>
        [ExportableValue("parentSecondPart", ExportableEnumKey = "responsibilitySecondTypeCode")]
        public ChildrenResponsibilityType ParentSecondPart { get; set; }
    }
}
