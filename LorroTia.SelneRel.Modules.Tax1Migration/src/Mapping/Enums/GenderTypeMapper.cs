/*
 * Converts gender between the "m"/"f" codes of tax data and nullable GenderType in both
 * directions; codes and enum values outside these two pairs become null either way.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class GenderTypeMapper
    {
        public static GenderType? Map(string gender)
        {
            switch (gender)
            {
                case "m":
                    return GenderType.Male;
                case "f":
                    return GenderType.Female;
                default:
                    return null;
            }
        }

        public static string Map(GenderType? gender)
        {
            if (!gender.HasValue)
            {
                return null;
            }

            switch (gender.Value)
            {
                case GenderType.Male:
                    return "m";
                case GenderType.Female:
                    return "f";
                // Any further GenderType value returns null, so writing it back drops the gender
                // instead of failing.
                default:
                    return null;
            }
        }
    }
}
