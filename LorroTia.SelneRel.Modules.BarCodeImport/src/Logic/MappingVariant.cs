/*
 * Six mapping variants with explicit integer values 0 through 5; IMapperProvider.Get accepts one.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal enum MappingVariant
    {
        Variant0 = 0,
        Variant1 = 1,
        Variant2 = 2,
        Variant3 = 3,
        Variant4 = 4,
        Variant5 = 5
    }
}
