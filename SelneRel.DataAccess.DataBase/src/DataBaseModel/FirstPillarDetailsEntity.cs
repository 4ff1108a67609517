using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// First pillar details of a provision.
    /// </summary>
    [Table("FirstPillarDetails")]
    public class FirstPillarDetailsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// RetirementAge and RetirementMonth are separate nullable columns, so either may be
        /// missing while the other is set.
        /// </summary>
        public int? RetirementAge { get; set; }
        public int? RetirementMonth { get; set; }
        public int ProvisionId { get; set; }
        public virtual ProvisionEntity Provision { get; set; }
    }
}
