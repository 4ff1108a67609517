/*
 * Derives a nullable TariffType from a civil-state code and a child count.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class TariffTypeMapper
    {
        public static TariffType? Map(string zivilstand, int kinderZahl)
        {
            if (string.IsNullOrEmpty(zivilstand) && kinderZahl == 0)
            {
                return null;
            }

            // E.g. "u" with 0 children gives I, "u" with 1 child gives Reduced; empty with 0 gives
            // null above.
            if (zivilstand == "v" || zivilstand == "p" || kinderZahl > 0)
            {
                return TariffType.Reduced;
            }
            else
            {
                return TariffType.I;
            }
        }
    }
}
