/*
 * Converts partnership codes "u", "p" and "v" to nullable PartnershipType and writes a Family's
 * partnership back as one of those codes.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class PartnershipTypeMapper
    {
        public static PartnershipType? Map(string zivilstand)
        {
            if (string.IsNullOrEmpty(zivilstand))
            {
                return null;
            }

            // Exact lower-case match; unknown codes return null like missing ones.
            switch (zivilstand)
            {
                case "u":
                    return PartnershipType.Single;
                case "p":
                    return PartnershipType.Registered;
                case "v":
                    return PartnershipType.Marriage;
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

            // The reverse is lossy: Separated and Single both write "u", Concubinage and Marriage
            // both write "v", so a separated family reads back as Single and concubinage as
            // Marriage.
            switch (family.Partnership)
            {
                case PartnershipType.Separated:
                    return "u";
                case PartnershipType.Marriage:
                    return "v";
                case PartnershipType.Registered:
                    return "p";
                case PartnershipType.Concubinage:
                    return "v";
                case PartnershipType.Single:
                    return "u";


            }
            // Partnership values not listed above fall through to null.
            return null;
        }
    }
}
