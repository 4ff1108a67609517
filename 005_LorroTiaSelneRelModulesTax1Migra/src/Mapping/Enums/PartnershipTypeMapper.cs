using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class PartnershipTypeMapper
    {
        /// <summary>
        /// The codes are the same as in CivilStateMapper; null, empty or unknown codes give null.
        /// </summary>
        public static PartnershipType? Map(string zivilstand)
        {
            if (string.IsNullOrEmpty(zivilstand))
            {
                return null;
            }

            switch (zivilstand)
            {
                case "u":
                    return PartnershipType.Ledig;
                case "p":
                    return PartnershipType.InPartnerschaftLebend;
                case "v":
                    return PartnershipType.Verheiratet;
                default:
                    return null;
            }
        }


        /// <summary>
        /// Maps the partnership of the specified family.
        /// </summary>
        /// <param name="family">The family.</param>
        public static string Map(Family family)
        {
            if (family == null)
            {
                return null;
            }

            switch (family.Partnership)
            {
                case PartnershipType.GetrenntLebend:
                    return "u";
                case PartnershipType.Verheiratet:
                    return "v";
                case PartnershipType.InPartnerschaftLebend:
                    return "p";
                case PartnershipType.GeschiedenInPartnerschaft:
                    return "v";
                case PartnershipType.Ledig:
                    return "u";


            }
            return null;
        }
    }
}
