/*
 * Maps the application's active language to the knowledge service's language enum.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace LorroTia.SelneRel.Helpers
{
    public static class LanguageExtensions
    {
        #region Methods

        /// <summary>
        /// Exact, case-sensitive match on the four listed codes; anything else, e.g. "fr-FR" or
        /// "en-GB", falls back to German.
        /// </summary>
        public static LanguageType GetKnowledgeServiceLanguage(this Language fromLanguage)
        {
            var knowledgeServiceLanguage = LanguageType.German;
            switch (fromLanguage.LanguageCode)
            {
                case "de-CH":
                    knowledgeServiceLanguage = LanguageType.German;
                    break;
                case "fr-CH":
                    knowledgeServiceLanguage = LanguageType.French;
                    break;
                case "it-CH":
                    knowledgeServiceLanguage = LanguageType.Italian;
                    break;
                case "en-US":
                    knowledgeServiceLanguage = LanguageType.English;
                    break;
            }

            return knowledgeServiceLanguage;
        }

        #endregion
    }
}
