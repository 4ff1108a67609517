/*
 * Maps the inputs of one benefit calculation to the OasiBenefitCalculatorDefinitions table, tied
 * by OasiBenefitCalculatorId to its calculator. The inputs are the calculation method, income
 * amounts, entry year, missing years, retirement age and the age until which children annuities
 * run.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiBenefitCalculatorDefinitions")]
    public class OasiBenefitCalculatorDefinitionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public bool IsLeading { get; set; }
        public OasiCalculationMethodType OasiCalculation { get; set; }
        public decimal IncomeBeforeMarriage { get; set; }
        public decimal IncomeDuringMarriage { get; set; }
        public decimal IncomeUntilRetirement { get; set; }
        public decimal AdditionalCreditItems { get; set; }
        public int OasiEntryYear { get; set; }
        /// <summary>
        /// Missing years are two ints split at 1979; both are required and default to zero.
        /// </summary>
        public int MissingBefore1979 { get; set; }
        public int MissingSince1979 { get; set; }
        public int AgeOfRetirement { get; set; }
        public int ChildrenAnnuitiesUntilAge { get; set; }

        public int OasiBenefitCalculatorId { get; set; }
        public virtual OasiBenefitCalculatorEntity OasiBenefitCalculator { get; set; }
    }
}
