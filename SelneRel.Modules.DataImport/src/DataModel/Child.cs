using System;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents a child.
    /// </summary>
    [DataModelClass]
    public class Child
    {
        /// <summary>
        /// Instantiates a child element.
        /// </summary>
        public Child()
        {
            // A new child counts as in education until age 18 unless the imported data sets
            // another age.
            EducationUntilAge = 18;
        }
        /// <summary>
        /// Gets or sets the first name of the child.
        /// </summary>
        public string Firstname { get; set; }
        /// <summary>
        /// Gets or sets the last name of the child.
        /// </summary>
        public string Lastname { get; set; }
        /// <summary>
        /// Gets or sets the gender of the child.
        /// </summary>
        public GenderType? Gender { get; set; }
        /// <summary>
        /// Gets or sets the date of birth of the child.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        /// <summary>
        /// Gets or sets the denomination of the child.
        /// </summary>
        public DenominationType? Denomination { get; set; }
        /// <summary>
        /// Gets or sets age of education.
        /// </summary>
        public int EducationUntilAge { get; set; }
        /// <summary>
        /// Gets or sets if the child has a common parental responsibility with the leading tax payer.
        /// </summary>
        public ChildrenResponsibilityType ParentLeadingPart { get; set; }
        /// <summary>
        /// Gets or sets if the child has a common parental responsibility with the second tax payer.
        /// </summary>
        public ChildrenResponsibilityType ParentSecondPart { get; set; }
        /// <summary>
        /// Gets or sets the habitation type of the child.
        /// </summary>
        public ChildrenHabitationType ChildrenHabitationType { get; set; }
    }
}
