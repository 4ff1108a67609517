/*
 * Describes the plan behind one Lob calculation data object: coordination offset, salary
 * definitions for age and risk, savings interests, annuity rates, children pension rates, four
 * risk bases each with a part value, and a list of age groups. The constructor creates the age
 * group list empty, so groups can be added right away.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LobCalculatorPlanDefinition : IBusinessObject
    {
        public LobCalculatorPlanDefinition()
        {
            this.AgeGroups = new Collection<LobCalculatorAgeGroup>();
        }
        public int Id { get; set; }
        public int LobCalculatorDataId { get; set; }
        public string PlanDescription { get; set; }
        /// <summary>
        /// Settings here come in pairs. The offset goes with its law flag, each salary definition
        /// type with an amount, and each risk base type with its part value. Any change to one
        /// setting should consider its partner.
        /// </summary>
        public decimal CoordinationOffset { get; set; }
        public bool IsCoordinationOffsetLaw { get; set; }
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
        public LobRiskBaseType RiskBaseInvalidityPension { get; set; }
        public decimal RiskBaseInvalidityPensionPart { get; set; }
        public LobRiskBaseType RiskBaseInvChildrenPension { get; set; }
        public decimal RiskBaseInvChildrenPensionPart { get; set; }
        public LobRiskBaseType RiskBaseSpousePension { get; set; }
        public decimal RiskBaseSpousePensionPart { get; set; }
        public LobRiskBaseType RiskBaseOrphansPension { get; set; }
        public decimal RiskBaseOrphansPensionPart { get; set; }
        /// <summary>
        /// Each age group carries a LobCalculatorPlanDefinitionId pointing back to this definition.
        /// Adding a group to the collection does not set that id.
        /// </summary>
        public Collection<LobCalculatorAgeGroup> AgeGroups { get; set; }
    }
}
