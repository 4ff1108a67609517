/*
 * Contract for fetching a typed mapper by MappingKey or MappingVariant and for computing an
 * integer pair from a value, optional limit and offset.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal interface IMapperProvider
    {
        T Get<T>(MappingKey key);

        T Get<T>(MappingVariant variant);

        (int, int) GetRange(int value, int? limit, int offset);

        (int, int) GetRange(int value, int? limit);

        (int, int) GetRange(int value);
    }
}
