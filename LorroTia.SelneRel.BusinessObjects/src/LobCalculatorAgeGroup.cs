/*
 * Holds one rate of a plan definition, applying from StartAge. StartAge is nullable, so a group
 * may be stored without a start age.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LobCalculatorAgeGroup : IBusinessObject
    {
        public int Id { get; set; }
        public int LobCalculatorPlanDefinitionId { get; set; }
        public Nullable<int> StartAge { get; set; }
        public decimal Rate { get; set; }
    }
}
