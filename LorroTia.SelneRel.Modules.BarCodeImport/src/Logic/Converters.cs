namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Holder type of the converter components.
    /// </summary>
    internal class Converters
    {
    }
}
