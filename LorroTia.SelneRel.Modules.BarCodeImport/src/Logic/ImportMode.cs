/*
 * Four import modes with explicit integer values 0 through 3.
 */
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    internal enum ImportMode
    {
        Mode0 = 0,
        Mode1 = 1,
        Mode2 = 2,
        Mode3 = 3
    }
}
