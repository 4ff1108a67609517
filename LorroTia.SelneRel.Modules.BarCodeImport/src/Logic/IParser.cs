/*
 * Contract that turns a text string into a value of type T.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal interface IParser<out T>
    {
        T Parse(string text);
    }
}
