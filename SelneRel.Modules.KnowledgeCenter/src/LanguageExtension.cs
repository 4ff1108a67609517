/*
 * Turns a list of language view models into knowledge-service content-language entries, with the
 * list order becoming the priority sequence.
 */
using System.Collections.Generic;
using Five.Services.Knowledge.Core.Model.V1;
using LorroTia.SelneRel.Helpers;
using SelneRel.Modules.KnowledgeCenter.ViewModel;

namespace SelneRel.Modules.KnowledgeCenter
{
    public static class LanguageExtension
    {
        /// <summary>
        /// Sequence is read before each Add, so it equals the item's index; for example, three
        /// languages get sequences 0, 1 and 2. An empty input gives an empty list.
        /// </summary>
        public static IList<OrderedContentLanguage> GetOrderedLanguages(this IList<LanguageVm> languages)
        {
            List<OrderedContentLanguage> returnList = new List<OrderedContentLanguage>();

            foreach (LanguageVm language in languages)
            {
                returnList.Add(new OrderedContentLanguage
                {
                    LanguageType = language.Language.GetKnowledgeServiceLanguage(),
                    Sequence = returnList.Count
                });
            }

            return returnList;
        }
    }
}
