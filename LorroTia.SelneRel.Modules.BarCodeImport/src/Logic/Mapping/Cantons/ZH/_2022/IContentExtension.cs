namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    /// <summary>
    /// Reads the coded content of a barcode into its data structure.
    /// </summary>
    internal interface IContentExtension<T>
    {
        T GetContent(string codedContent);
    }
}
