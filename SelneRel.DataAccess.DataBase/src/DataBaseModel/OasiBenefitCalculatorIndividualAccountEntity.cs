using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// One year of an individual account in an Oasi benefit calculator definition.
    /// </summary>
    [Table("OasiBenefitCalculatorIndividualAccounts")]
    public class OasiBenefitCalculatorIndividualAccountEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// Year is a required int, and Amount and AdditionalCredits are separate required decimals
        /// for that year; unset amounts save as 0.
        /// </summary>
        public int Year { get; set; }
        public decimal Amount { get; set; }
        public decimal AdditionalCredits { get; set; }
        public int OasiBenefitCalculatorDefinitionId { get; set; }
        public virtual OasiBenefitCalculatorDefinitionEntity OasiBenefitCalculatorDefinition { get; set; }
    }
}
