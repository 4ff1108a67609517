using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// Third pillar details of a provision.
    /// </summary>
    [Table("ThirdPillarDetails")]
    public class ThirdPillarDetailsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// ProvisionId is the foreign key behind Provision; the navigation property is virtual so
        /// Entity Framework can load it lazily.
        /// </summary>
        public int ProvisionId { get; set; }
        public virtual ProvisionEntity Provision { get; set; }
    }
}
