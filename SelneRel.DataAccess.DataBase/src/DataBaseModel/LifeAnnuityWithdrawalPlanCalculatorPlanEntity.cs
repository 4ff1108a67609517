/*
 * Maps one plan row of a life annuity and withdrawal plan calculation to the
 * LifeAnnuityWithdrawalPlanCalculatorPlans table, holding capital, annuity and withdrawal plan
 * inputs plus the key of the calculator row it belongs to.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LifeAnnuityWithdrawalPlanCalculatorPlans")]
    public class LifeAnnuityWithdrawalPlanCalculatorPlanEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// An enum property, which the framework by default stores as its underlying integer.
        /// </summary>
        public LifeAnnuityWithdrawalPlanCalculationTargetType CalculationTarget { get; set; }

        public int CapitalStartYear { get; set; }

        public decimal CapitalStartValue { get; set; }

        public int CapitalPlanYear { get; set; }

        public decimal CapitalPlanValue { get; set; }

        public decimal CapitalYield { get; set; }

        public bool IsLifeAnnuityDeferred { get; set; }

        public int LifeAnnuityStartYear { get; set; }

        public decimal LifeAnnuityRate { get; set; }

        public decimal WithdrawalPlanDuration { get; set; }

        public decimal WithdrawalPlanYield { get; set; }

        /// <summary>
        /// Unlike the other amounts this one is an int, so it holds whole values only.
        /// </summary>
        public int WithdrawalPlanYearlyValue { get; set; }

        public bool IsLeading { get; set; }

        // Foreign key for LifeAnnuityWithdrawalPlanCalculatorEntity
        public int LifeAnnuityWithdrawalCalculatorId { get; set; }
        /// <summary>
        /// Navigation name plus Id matches the key property above, so the framework pairs them by
        /// convention.
        /// </summary>
        public virtual LifeAnnuityWithdrawalPlanCalculatorEntity LifeAnnuityWithdrawalCalculator { get; set; }
    }
}
