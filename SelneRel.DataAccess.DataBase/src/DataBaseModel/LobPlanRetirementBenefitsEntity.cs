/*
 * Maps retirement benefit amounts of one plan to the LobPlanRetirementBenefits table, linked by
 * LobPlanId to a LobPlanEntity, with each row carrying an int type code.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobPlanRetirementBenefits")]
    public class LobPlanRetirementBenefitsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// A plain int whose allowed values are not defined in this class.
        /// </summary>
        public int LobPlanRetirementBenefitsType { get; set; }
        /// <summary>
        /// Capital, pension and children pension each appear four times, mandatory or total, with
        /// and without interest, and every one is nullable.
        /// </summary>
        public decimal? RetirementCapitalMandatoryWithoutInterests { get; set; }
        public decimal? RetirementCapitalMandatoryWithInterests { get; set; }
        public decimal? RetirementCapitalTotalWithoutInterests { get; set; }
        public decimal? RetirementCapitalTotalWithInterests { get; set; }
        public decimal? RetirementPensionMandatoryWithoutInterests { get; set; }
        public decimal? RetirementPensionMandatoryWithInterests { get; set; }
        public decimal? RetirementPensionTotalWithoutInterests { get; set; }
        public decimal? RetirementPensionTotalWithInterests { get; set; }
        public decimal? RetirementChildrenPensionMandatoryWithoutInterests { get; set; }
        public decimal? RetirementChildrenPensionMandatoryWithInterests { get; set; }
        public decimal? RetirementChildrenPensionTotalWithoutInterests { get; set; }
        public decimal? RetirementChildrenPensionTotalWithInterests { get; set; }

        public int LobPlanId { get; set; }
        public virtual LobPlanEntity LobPlan { get; set; }
    }
}
