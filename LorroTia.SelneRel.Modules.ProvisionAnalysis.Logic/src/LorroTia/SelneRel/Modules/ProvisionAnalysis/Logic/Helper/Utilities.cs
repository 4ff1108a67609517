/*
 * Rounds a nullable decimal to the nearest half; null passes through unchanged.
 */
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    public static class Utilities
    {
        public static decimal? CalculateValueRoundedToHalf(decimal? value)
        {
            decimal? result = value;
            if (value.HasValue)
            {
                // 2.3 gives 4.6, 5, 2.5; midpoints round to even, so 1.25 gives 1.0.
                result = Math.Round(value.Value * 2, 0) / 2;
            }

            return result;
        }
    }
}
