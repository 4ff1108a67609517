using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// An Excel scenario of the dossier.
    /// </summary>
    [Table("ExcelScenarios")]
    public class ExcelScenarioEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string ExcelTemplateId { get; set; }
        /// <summary>
        /// The version is nullable while the template id is a string, so a scenario can name its
        /// template without a revision.
        /// </summary>
        public int? ExcelTemplateVersion { get; set; }
        public string Title { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Both dates are non-nullable; if they are left unset, they hold DateTime.MinValue when
        /// saved.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public DateTime ModificationDate { get; set; }
        public int DossierId { get; set; }
        public virtual DossierEntity Dossier { get; set; }
    }
}
