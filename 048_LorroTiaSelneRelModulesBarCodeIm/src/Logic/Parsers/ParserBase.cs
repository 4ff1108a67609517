namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Parsers
{
    /// <summary>
    /// Base of the canton parsers that read a scanned document of type <typeparamref name="TDocument"/>
    /// (Parser : ParserBase&lt;File&gt;). Written from its one caller, which calls none of its members.
    /// </summary>
    internal abstract class ParserBase<TDocument>
    {
    }
}
