/*
 * Maps a short denomination code to a nullable DenominationType, with null for unknown or missing
 * codes.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class DenominationTypeMapper
    {
        public static DenominationType? Map(string denomination)
        {
            switch (denomination)
            {
                case "pr":
                    return DenominationType.Evangelical;
                case "rk":
                    return DenominationType.RomanCatholic;
                // Three codes, "div", "ck" and "j", collapse into Other, so the original code
                // cannot be recovered.
                case "div":
                case "ck":
                case "j":
                    return DenominationType.Other;
                default:
                    return null;
            }
        }
    }
}
