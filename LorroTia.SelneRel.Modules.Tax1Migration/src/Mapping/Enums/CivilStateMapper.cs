/*
 * Converts a one-letter civil-state code into a nullable CivilStateType, returning null rather
 * than throwing for anything unknown.
 */
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class CivilStateMapper
    {
        public static CivilStateType? Map(string state)
        {
            if (String.IsNullOrEmpty(state))
            {
                return null;
            }

            // Codes are matched exactly and in lower case, so "V" returns null just like a missing
            // value.
            switch (state)
            {
                case "v":
                    return CivilStateType.Married;

                case "p":
                    return CivilStateType.Regpartnership;

                case "u":
                    return CivilStateType.Single;

                default:
                    return null;
            }

        }
    }
}
