/*
 * Maps one yearly entry of an individual account to the OasiIndividualAccountEntry table, with an
 * optional amount, an optional educational credit correction and free text remarks.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiIndividualAccountEntry")]
    public class OasiIndividualAccountEntryEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int Year { get; set; }
        public decimal? Amount { get; set; }
        public decimal? CorrectionEducationalCredits { get; set; }
        public string Remarks { get; set; }

        /// <summary>
        /// A required key, so every entry points to one account row.
        /// </summary>
        public int OasiIndividualAccountId { get; set; }
        public virtual OasiIndividualAccountEntity OasiIndividualAccount { get; set; }
    }
}
