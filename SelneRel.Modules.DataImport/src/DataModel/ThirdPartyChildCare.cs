using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The costs of third-party care for a child of the family.
    /// </summary>
    [DataModelClass]
    public class ThirdPartyChildCare
    {
        public Child Child { get; set; }
        public decimal EffectiveCosts { get; set; }
        public ChildrenResponsibilityType? Responsibility { get; set; }
    }
}
