using System.IO;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Help;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language;
using Xunit;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Tests
{
    /// <summary>
    /// Help on the ribbon opens the path HelpfileHelper gives. Here no Office UI language is in the registry.
    /// </summary>
    [Collection(UserSettings)]
    public class HelpTests
    {
        /// <summary>The add-in's user settings file, which Mono's settings provider reads and writes from one thread at a time only.</summary>
        public const string UserSettings = "The add-in's user settings";

        [Fact]
        public void HelpOpensTheGermanFileWithoutASavedChoiceAndTheFrenchOneOnceFrenchIsChosen()
        {
            SettingHandler.SaveUsersUCulture(string.Empty);
            try
            {
                var path = HelpfileHelper.GetHelpfilePath();
                Assert.Equal("TaxAnalyzer_de.chm", Path.GetFileName(path));
                Assert.True(File.Exists(path), path);

                // What the ribbon's language drop-down does when French is chosen.
                LanguageHandler.Instance.CreatorLanguage = LanguageType.French;
                path = HelpfileHelper.GetHelpfilePath();
                Assert.Equal("TaxAnalyzer_fr.chm", Path.GetFileName(path));
                Assert.True(File.Exists(path), path);
            }
            finally
            {
                SettingHandler.SaveUsersUCulture(string.Empty);
            }
        }
    }
}
