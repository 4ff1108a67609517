using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// One row per migration version the database has reached; the version number is the key.
    /// </summary>
    [Table("Versions")]
    public class VersionEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Version { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
