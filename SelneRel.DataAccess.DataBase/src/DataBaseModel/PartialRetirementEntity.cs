using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A partial retirement step of an employment.
    /// </summary>
    [Table("PartialRetirement")]
    public class PartialRetirementEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// EmploymentRate may be null, but EmploymentFrom is a required int, so every step is
        /// stored with its start.
        /// </summary>
        public decimal? EmploymentRate { get; set; }
        public int EmploymentFrom { get; set; }
        public int EmploymentId { get; set; }
        public virtual EmploymentEntity Employment { get; set; }
    }
}
