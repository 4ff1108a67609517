namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Converter
{
    /// <summary>
    /// Base of the converters over a scanned document of type <typeparamref name="TDocument"/>
    /// (VaudTax Payroll : Converter&lt;File&gt;). Written from its one caller, which calls none of its members.
    /// </summary>
    internal abstract class Converter<TDocument>
    {
    }
}
