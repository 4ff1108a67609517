using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// A withdrawal from a Lob plan.
    /// </summary>
    [Table("LobWithdrawalEntry")]
    public class LobWithdrawalEntryEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal Withdrawal { get; set; }
        /// <summary>
        /// WithdrawalDate is optional, so a withdrawal amount can be stored before its date is
        /// fixed.
        /// </summary>
        public DateTime? WithdrawalDate { get; set; }
        public int LobPlanId { get; set; }
        public virtual LobPlanEntity LobPlan { get; set; }
    }
}
