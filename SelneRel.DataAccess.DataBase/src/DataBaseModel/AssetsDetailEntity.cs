using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// Details record of a provision's assets.
    /// </summary>
    [Table("AssetsDetail")]
    public class AssetsDetailEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// ProvisionId is not nullable, so every assets detail row must point to a provision.
        /// </summary>
        public int ProvisionId { get; set; }
        public virtual ProvisionEntity Provision { get; set; }
    }
}
