using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The where a child lives in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum ChildrenHabitationType
    {
        Home,
        External,
        // Whom the children live with, as the barcode retrievers of 048 (Logic/Dossier) name it.
        WithPersonLeading,
        WithPersonLeadingForMarriedCouple
    }
}
