using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    internal static class TaxCalculator
    {
        /// <summary>
        /// Each read returns VelbeVik.TaxCalculator.Default, so this wrapper keeps no state of
        /// its own.
        /// </summary>
        public static VelbeVik.TaxCalculator Instance => VelbeVik.TaxCalculator.Default;
    }
}
