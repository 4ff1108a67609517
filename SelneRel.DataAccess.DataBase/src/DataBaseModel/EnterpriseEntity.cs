using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// An enterprise; the legal form is stored as its enum number.
    /// </summary>
    [Table("Enterprises")]
    public class EnterpriseEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Zip is an int, so leading zeros are not kept and letters cannot be stored.
        /// </summary>
        public int Zip { get; set; }
        public string Town { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        /// <summary>
        /// Only the enum number is stored, so renumbering the enum changes what saved rows mean.
        /// </summary>
        public int LegalFormValue { get; set; }
    }
}
