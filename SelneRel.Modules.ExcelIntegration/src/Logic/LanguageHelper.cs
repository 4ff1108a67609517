using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Logic
{
    /// <summary>
    /// The program language as Excel export data.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// The named range the TaxAnalyzer add-in reads the user language from.
        /// </summary>
        private const string LANGUAGE_CELL_NAME = "tw_language";

        /// <summary>
        /// The active program language under the add-in's language cell, as the add-in's language code.
        /// </summary>
        public static ExportObject GetLanguageObject()
        {
            return new ExportObject(LANGUAGE_CELL_NAME, TaxAnalyzer.Logic.LanguageHelper.ConvertTaxCultureToExcelCode(ActiveLanguageConfiguration.GetActiveLanguage().GetCultureInfo()));
        }
    }
}
