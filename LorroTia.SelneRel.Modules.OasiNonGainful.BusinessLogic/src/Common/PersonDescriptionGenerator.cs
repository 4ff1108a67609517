using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Common
{
    /// <summary>
    /// Names the leading or second person of a non-gainful variant for the report's column heads.
    /// </summary>
    public static class PersonDescriptionGenerator
    {
        /// <summary>
        /// The name entered on the variant; else first and last name of the family's person; else the
        /// default name of the leading or second person.
        /// </summary>
        public static string GenerateShortPersonDescription(BusinessObjects.OasiNonGainful variant, bool isLeading)
        {
            string name = isLeading ? variant.NameLeading : variant.NameSecond;
            if (!string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            Family family = variant.Family;
            Person person = isLeading ? family?.PersonLeading : family?.PersonSecond;
            return person == null
                ? SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator.GetValidFirstName(null, isLeading)
                : SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(person, family.Name, isLeading);
        }
    }
}
