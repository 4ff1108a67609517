namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic
{
    /// <summary>Untyped access to a converter: turns a framework value into the text of an Excel cell.</summary>
    public interface ISelneRelToExcelConverter
    {
        string ConvertToExcelValue(object value);
    }
}
