/*
 * Holds the per-person inputs of a Lob calculation: gross salary, retirement age, capital amounts
 * with an optional reference date, and a plan definition. The plan definition is not created here
 * and starts null. IsLeading marks which of the two persons the data belongs to.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LobCalculatorData : IBusinessObject
    {
        public int Id { get; set; }
        public int LobCalculatorId { get; set; }
        public bool IsLeading { get; set; }
        public decimal GrossSalary { get; set; }
        public int RetirementAge { get; set; }
        public Nullable<System.DateTime> CapitalReferenceDate { get; set; }
        public decimal CapitalAmountLob { get; set; }
        public decimal CapitalAmountAbove { get; set; }
        public LobCalculatorPlanDefinition PlanDefinition { get; set; }
    }
}
