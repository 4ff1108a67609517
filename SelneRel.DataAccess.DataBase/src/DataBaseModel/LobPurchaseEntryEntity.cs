using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A planned purchase into a Lob plan.
    /// </summary>
    [Table("LobPurchaseEntry")]
    public class LobPurchaseEntryEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal Purchase { get; set; }
        /// <summary>
        /// FromYear and ToYear may each be null. Purchase is required and saves as 0 when unset.
        /// </summary>
        public int? FromYear { get; set; }
        public int? ToYear { get; set; }
        public int LobPlanId { get; set; }
        public virtual LobPlanEntity LobPlan { get; set; }
    }
}
