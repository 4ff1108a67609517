using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.SwissMap
{
    /// <summary>
    /// Turns the official canton number (1 = ZH ... 26 = JU) into the canton.
    /// </summary>
    public static class CantonNrToCantonConverter
    {
        /// <summary>
        /// The index is the number minus one, so the order must follow the official numbering: 1
        /// ZH, 2 BE, through 26 JU.
        /// </summary>
        private static readonly CantonType[] CantonsByNumber =
        {
            CantonType.ZH, CantonType.BE, CantonType.LU, CantonType.UR, CantonType.SZ, CantonType.OW, CantonType.NW,
            CantonType.GL, CantonType.ZG, CantonType.FR, CantonType.SO, CantonType.BS, CantonType.BL, CantonType.SH,
            CantonType.AR, CantonType.AI, CantonType.SG, CantonType.GR, CantonType.AG, CantonType.TG, CantonType.TI,
            CantonType.VD, CantonType.VS, CantonType.NE, CantonType.GE, CantonType.JU
        };

        public static CantonType ToCanton(int cantonNumber)
        {
            // The range comes from the array length, so 0, 27 or a negative number throws instead
            // of indexing outside the array.
            if (cantonNumber < 1 || cantonNumber > CantonsByNumber.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(cantonNumber), cantonNumber, "No canton has this number.");
            }

            // For example, 19 gives index 18, which is AG.
            return CantonsByNumber[cantonNumber - 1];
        }
    }
}
