using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Compatibility
{
    /// <summary>
    /// Reads the civil status code of the worksheet functions ("1 verheiratet, 2 ledig, 3 eingetragene
    /// Partnerschaft") as the engine's partnership.
    /// </summary>
    public static class ZivilstandLogic
    {
        /// <summary>
        /// 1 is married, 3 registered partnership; anything else is single, or single parent when children
        /// are counted.
        /// </summary>
        public static EnmPartnership GetPartnership(string zivilstand, int kidsCount)
        {
            switch (zivilstand?.Trim())
            {
                case "1":
                    return EnmPartnership.Married;
                case "3":
                    return EnmPartnership.RegisteredPartnership;
                default:
                    return kidsCount > 0 ? EnmPartnership.SingleParent : EnmPartnership.Single;
            }
        }

        /// <summary>Two persons are taxed together for a married couple or registered partners, else one.</summary>
        public static int GetNumPersons(EnmPartnership partnership)
            => partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership ? 2 : 1;
    }
}
