/*
 * Decides which of a family's two persons a report covers, based on the person selection and the
 * partnership. AddLeading and AddSecond hold the rule, and GetData and GetPersonDescriptions apply
 * it. Both build lists with the leading person's entry first and the second person's entry after
 * it.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    public static class ReportHelper
    {
        /// <summary>
        /// Example: Both, with a partnership that needs a second person, gives [leading, second].
        /// Leading gives [leading]. Any other selection with no second person needed gives an empty
        /// list.
        /// </summary>
        public static List<T> GetData<T>(T parameterLeading, T parameterSecond,
                                         PersonSelectionType personSelection, PartnershipType partnership)
        {
            var addLeading = AddLeading(personSelection);
            var addSecond = AddSecond(personSelection, partnership);
            var list = new List<T>();

            if (addLeading)
            {
                list.Add(parameterLeading);
            }

            if (addSecond)
            {
                list.Add(parameterSecond);
            }

            return list;
        }

        /// <summary>
        /// True only if the partnership needs a second person and the selection is not Leading. So
        /// Both, and any other non-Leading selection, include the second person.
        /// </summary>
        public static bool AddSecond(PersonSelectionType personSelection, PartnershipType partnership)
        {
            return ProvisionAnalysisCalculator.IsSecondPersonRequired(partnership)
                   && personSelection != PersonSelectionType.Leading;
        }

        public static bool AddLeading(PersonSelectionType personSelection)
        {
            return personSelection == PersonSelectionType.Leading
                   || personSelection == PersonSelectionType.Both;
        }

        /// <summary>
        /// The family description is built again for each person added. The leading entry passes
        /// true as the third argument and the second entry passes false.
        /// </summary>
        public static IEnumerable<string> GetPersonDescriptions(this Family family, PersonSelectionType personSelection)
        {
            var pdl = new List<string>();

            if (AddLeading(personSelection))
            {
                pdl.Add(PersonDescriptionGenerator.GenerateShortPersonDescription(
                    family.PersonLeading, FamilyDescriptionGenerator.GenerateFamilyDescription(family, true), true, false));
            }

            if (AddSecond(personSelection, family.Partnership))
            {
                pdl.Add(PersonDescriptionGenerator.GenerateShortPersonDescription(
                    family.PersonSecond, FamilyDescriptionGenerator.GenerateFamilyDescription(family, true), false, false));
            }

            return pdl;
        }
    }
}
