using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A bridging pension under the Lob details.
    /// </summary>
    [Table("BridgingPension")]
    public class BridgingPensionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// StartDate, EndDate and Amount are nullable, so an entry can be saved before its period
        /// or amount is known.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal? Amount { get; set; }
        /// <summary>
        /// This is the required link to the owning Lob details.
        /// </summary>
        public int LobDetailsId { get; set; }
        public virtual LobDetailsEntity LobDetails { get; set; }
    }
}
