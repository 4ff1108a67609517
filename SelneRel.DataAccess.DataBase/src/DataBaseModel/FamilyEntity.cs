using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A family; partnership and residence are stored as enum numbers.
    /// </summary>
    [Table("Families")]
    public class FamilyEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; }
        public int PartnershipValue { get; set; }
        public DateTime? PartnershipSince { get; set; }
        public int? ResidenceValue { get; set; }
    }
}
