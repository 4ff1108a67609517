namespace LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic
{
    /// <summary>Converts between a framework value and the string an Excel cell holds.</summary>
    /// <typeparam name="TSelneRel">The framework type.</typeparam>
    /// <typeparam name="TVelbeVik">The type the tax engine takes.</typeparam>
    public interface IExcelConverter<TSelneRel, TVelbeVik>
    {
        /// <summary>Converts a framework value to the text shown in a cell.</summary>
        string Convert(TSelneRel value);

        /// <summary>Converts the text of a cell to the engine's value.</summary>
        TVelbeVik Convert(string value);
    }
}
