/*
 * Maps the Children table: a child's names, optional gender, confession and birth date, the age up
 * to which education lasts, and integer ids and part values for two parents. Each row belongs to
 * one family through the required FamilyId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("Children")]
    public class ChildEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Neither parent id has a navigation property or foreign-key attribute in this class, so
        /// nothing here makes them foreign keys.
        /// </summary>
        public int ParentLeadingId { get; set; }
        public int ParentSecondId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        /// <summary>
        /// GenderValue and ConfessionValue may be NULL, while HabitationTypeValue and both parent
        /// part values always hold a number.
        /// </summary>
        public int? GenderValue { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public int? ConfessionValue { get; set; }
        public int EducationUntilAge { get; set; }
        public int HabitationTypeValue { get; set; }
        public int ParentLeadingPartValue { get; set; }
        public int ParentSecondPartValue { get; set; }

        #endregion

        #region References The Class Is Referenced From

        public int FamilyId { get; set; }

        public virtual FamilyEntity Family { get; set; }

        #endregion
    }
}
