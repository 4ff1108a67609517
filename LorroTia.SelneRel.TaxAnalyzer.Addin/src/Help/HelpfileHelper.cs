using System.Globalization;
using System.IO;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Help
{
    /// <summary>Where the add-in's help file lies: beside the add-in, one per creator language (TaxAnalyzer_de.chm, TaxAnalyzer_fr.chm).</summary>
    public static class HelpfileHelper
    {
        public static string GetHelpfilePath()
        {
            // The creator language's rule: French, else German (the neutral fallback too).
            var language = LanguageHandler.Instance.CreatorLanguage == Logic.Language.LanguageType.French ? "fr" : "de";
            return Path.Combine(ExecutingAssemblyLocation.Directory, string.Format(CultureInfo.InvariantCulture, "TaxAnalyzer_{0}.chm", language));
        }
    }
}
