/*
 * Maps one plan definition to the LobCalculatorPlanDefinitions table. It holds a coordination
 * offset, salary definitions, interest and annuity rates, and a risk base type with a part value
 * for each of four pensions, and is tied by LobCalculatorDataId to one calculator data row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobCalculatorPlanDefinitions")]
    public class LobCalculatorPlanDefinitionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string PlanDescription { get; set; }
        public decimal CoordinationOffset { get; set; }
        public bool IsCoordinationOffsetLaw { get; set; }
        /// <summary>
        /// Both salary definitions share one enum type and are stored by default as its underlying
        /// integer; each pairs with the Amount property named after it.
        /// </summary>
        public LobSalaryDefinitionType SalaryDefinitionAge { get; set; }
        public LobSalaryDefinitionType SalaryDefinitionRisk { get; set; }
        public decimal SalaryDefinitionAgeAmount { get; set; }
        public decimal SalaryDefinitionRiskAmount { get; set; }
        public decimal LobSavingsInterest { get; set; }
        public decimal LobSavingsAboveInterest { get; set; }
        public decimal AnnuityRateLob { get; set; }
        public decimal AnnuityRateAbove { get; set; }
        public decimal ChildrenPensionLobRate { get; set; }
        public decimal ChildrenPensionAboveRate { get; set; }
        /// <summary>
        /// Each risk base enum pairs with the decimal Part property that follows it.
        /// </summary>
        public LobRiskBaseType RiskBaseInvalidityPension { get; set; }
        public decimal RiskBaseInvalidityPensionPart { get; set; }
        public LobRiskBaseType RiskBaseInvChildrenPension { get; set; }
        public decimal RiskBaseInvChildrenPensionPart { get; set; }
        public LobRiskBaseType RiskBaseSpousePension { get; set; }
        public decimal RiskBaseSpousePensionPart { get; set; }
        public LobRiskBaseType RiskBaseOrphansPension { get; set; }
        public decimal RiskBaseOrphansPensionPart { get; set; }

        /// <summary>
        /// Navigation name plus Id, so the framework picks it up as the foreign key without an
        /// attribute.
        /// </summary>
        public int LobCalculatorDataId { get; set; }
        public virtual LobCalculatorDataEntity LobCalculatorData { get; set; }
    }
}
