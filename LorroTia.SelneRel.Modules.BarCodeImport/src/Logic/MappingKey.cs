namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// The key by which IMapperProvider.Get looks up a mapper or parser (beside MappingVariant).
    /// Written from its one caller, which reads none of its members.
    /// </summary>
    internal sealed class MappingKey
    {
    }
}
