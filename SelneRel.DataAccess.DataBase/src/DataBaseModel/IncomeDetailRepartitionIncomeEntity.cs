/*
 * Holds the manual income allocation amounts of one IncomeDetailEntity, with one decimal column
 * per income or deduction category. The Table attribute fixes the singular table name
 * IncomeDetailRepartitionIncome, so renaming the class leaves the mapped table unchanged.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailRepartitionIncome")]
    public class IncomeDetailRepartitionIncomeEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal ManualAllocationNetYieldAssetsOne { get; set; }

        public decimal ManualAllocationFirstRepartitionInterestsOnDebt { get; set; }

        public decimal ManualAllocationNetYieldAssetsTwo { get; set; }

        public decimal ManualAllocationEarnedIncome { get; set; }

        public decimal ManualAllocationPureIncome { get; set; }

        public decimal ManualAllocationPureIncomeBusiness { get; set; }

        public decimal ManualAllocationPureIncomeRealestate { get; set; }

        public decimal ManualAllocationSocialDeductions { get; set; }

        /// <summary>
        /// Every allocation column is non-nullable, so a category that was never allocated reads
        /// back as zero. IncomeDetailId is the foreign key behind the IncomeDetail navigation.
        /// </summary>
        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
