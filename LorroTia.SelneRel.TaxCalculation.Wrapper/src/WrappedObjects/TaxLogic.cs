/*
 * Gives wrapper code a single access point to the calculator's shared default instance.
 */
namespace LorroTia.SelneRel.TaxCalculation.Wrapper.WrappedObjects
{
    internal static class TaxLogic
    {
        public static VelbeVik.TaxCalculator Instance
        {
            get { return VelbeVik.TaxCalculator.Default; }
        }
    }
}
