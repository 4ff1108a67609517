namespace LorroTia.SelneRel.TaxCalculation.Calculations.Common
{
    /// <summary>
    /// Helpers shared by the calculators.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Returns the overridden value when one is set, otherwise the default value.
        /// </summary>
        public static T GetValueFromOverriddenOrDefaultValue<T>(T? overriddenValue, T defaultValue)
            where T : struct
        {
            return overriddenValue ?? defaultValue;
        }
    }
}
